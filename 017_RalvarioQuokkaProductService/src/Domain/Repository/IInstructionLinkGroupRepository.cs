/*
 * Repository contract for InstructionLinkGroup that lists groups by item code or by sub-group code
 * and removes an item's groups of one integer kind.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    public interface IInstructionLinkGroupRepository : IBaseRepository<InstructionLinkGroup>
    {
        public IList<InstructionLinkGroup> ListMenuInstructionGroups(string itemCode);
        public IList<InstructionLinkGroup> ListMenuInstructionBySubGroup(string subGroupCode);
        public void RemoveMenuInstructionGroup(string itemCode, int kind);
    }
}
