/*
 * Keeps each menu item's instruction groups and instruction links, using the injected group
 * repository for groups and the base repository for links. The two update methods replace data
 * rather than merge it. The first clears and re-adds every group and link of an item; the second
 * does the same only for one Kind. Each runs inside a UnitOfWork whose Complete is reached only
 * after every remove and add has returned.
 */
using Ninject;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Service.Application.Impl
{
    public class InstructionLinkService : BaseService<InstructionLink, IInstructionLinkRepository>, IInstructionLinkService
    {
        [Inject]
        public IInstructionLinkGroupRepository InstructionLinkGroupRepository { get; set; }

        public IList<InstructionLinkGroup> ListMenuInstructionGroups(string itemCode)
        {
            return InstructionLinkGroupRepository.ListMenuInstructionGroups(itemCode);
        }

        public IEnumerable<InstructionLink> ListMenuInstructionLinks(IEnumerable<string> itemCodes)
        {
            return this.GetRepository().ListMenuInstructionLinks(itemCodes);
        }

        public IEnumerable<string> ListDistinctItemCodesWithInstructionLinks()
        {
            // Loads every link through ListAll and takes the distinct item codes in memory. ToList
            // runs the query at once rather than on later enumeration.
            return this.GetRepository().ListAll().Select(x => x.ItemCode).Distinct().ToList();
        }

        public void UpdateMenuInstructionLinks(string itemCode, IList<InstructionLinkGroup> listGroups,
            IEnumerable<InstructionLink> instructionLinks)
        {
            using (var db = new UnitOfWork())
            {
                InstructionLinkGroupRepository.RemoveByParentId(itemCode);
                foreach (var group in listGroups)
                {
                    // Each group is stamped with itemCode before it is added, whatever ItemCode it
                    // came with. The links below are added exactly as given.
                    group.ItemCode = itemCode;
                    InstructionLinkGroupRepository.Add(group);
                }

                GetRepository().RemoveByParentId(itemCode);
                // A null instructionLinks still clears the item's links, which leaves the item
                // with groups only.
                if (instructionLinks != null)
                {
                    foreach (var link in instructionLinks)
                    {
                        GetRepository().Add(link);
                    }
                }

                db.Complete();
            }
        }


        public void UpdateMenuGroupInstructionLinks(string itemCode, InstructionLinkGroup listGroup,
            IEnumerable<InstructionLink> instructionLinks)
        {
            using (var db = new UnitOfWork())
            {
                this.InstructionLinkGroupRepository.RemoveMenuInstructionGroup(itemCode, listGroup.Kind);
                InstructionLinkGroupRepository.Add(listGroup);

                // Only links of listGroup.Kind are removed for the item; links of its other kinds
                // stay as they are.
                this.GetRepository().RemoveMenuInstructionLinksByGroup(itemCode, listGroup.Kind);
                if (instructionLinks != null && instructionLinks.Count() > 0)
                {
                    foreach (var link in instructionLinks)
                    {
                        GetRepository().Add(link);
                    }
                }

                db.Complete();
            }
        }
    }
}
