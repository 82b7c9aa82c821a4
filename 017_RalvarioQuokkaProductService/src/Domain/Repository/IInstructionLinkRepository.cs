/*
 * Repository contract for InstructionLink that lists links for many item codes and removes an
 * item's links by an integer kind, matching the parameters of RemoveMenuInstructionGroup.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    public interface IInstructionLinkRepository : IBaseRepository<InstructionLink>
    {
        public IEnumerable<InstructionLink> ListMenuInstructionLinks(IEnumerable<string> itemCodes);
        public void RemoveMenuInstructionLinksByGroup(string itemCode, int kind);
    }
}
