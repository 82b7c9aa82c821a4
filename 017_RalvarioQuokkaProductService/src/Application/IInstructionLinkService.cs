/*
 * Declares the service contract for instruction links on menu items, layered on the generic
 * IBaseService members for InstructionLink. The reads return the groups for one item code or the
 * links for many item codes. The writes take an item code together with its groups and links.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Application
{
    public interface IInstructionLinkService : IBaseService<InstructionLink>
    {
        public IList<InstructionLinkGroup> ListMenuInstructionGroups(string itemCode);
        public IEnumerable<InstructionLink> ListMenuInstructionLinks(IEnumerable<string> itemCodes);
        /// <summary>
        /// Item codes that have at least one instruction link, each listed once.
        /// </summary>
        public IEnumerable<string> ListDistinctItemCodesWithInstructionLinks();
        /// <summary>
        /// Takes a single group, while the overload below takes a list of groups with the same item
        /// code and link sequence.
        /// </summary>
        public void UpdateMenuGroupInstructionLinks(string itemCode, InstructionLinkGroup listGroup, IEnumerable<InstructionLink> instructionLinks);
        public void UpdateMenuInstructionLinks(string itemCode, IList<InstructionLinkGroup> listGroups, IEnumerable<InstructionLink> instructionLinks);
    }
}
