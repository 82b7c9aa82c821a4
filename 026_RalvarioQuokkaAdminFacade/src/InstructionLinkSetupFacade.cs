/*
 * Admin-side operations for the instruction links attached to a menu item, plus the lookup lists
 * used when editing them. Reads come from the injected menu item, sub item group and link group
 * services and from the base class's own link service, and are mapped to DTOs. Links are enriched
 * with the linked menu item's descriptions and, in GetMenuInstructionLinks, with its price
 * options. Saves turn DTOs into entities, stamp each with the owning item code and a fresh ID
 * numbered from 1, and hand the groups and links to the link service in one call. The [Inject]
 * properties must be set by Ninject before any method that uses them runs.
 */
using Ninject;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    public class InstructionLinkSetupFacade : BaseSetupFacade<IInstructionLinkService, InstructionLinkDTO, InstructionLink>, ISetupFacade<InstructionLinkDTO>
    {
        [Inject]
        public IMenuItemService MenuItemService { get; set; }

        [Inject]
        public ISubItemGroupService SubItemGroupService { get; set;}

        [Inject]
        public IInstructionLinkGroupService InstructionLinkGroupService { get; set; }

        /// <summary>
        /// Picks one of two filters. With isInstruction true, only items flagged as instructions
        /// are kept, and the filter may appear anywhere in the code or first description. Otherwise
        /// every item qualifies, but the filter must be a prefix. Both are case-sensitive string
        /// matches. An empty filter matches every item, while a null filter makes the predicate
        /// throw once it is evaluated.
        /// </summary>
        public IEnumerable<InstructionMenuItemDTO> ListMenuItems(bool isInstruction, string filter)
        {
            IEnumerable<MenuItem> listMenuItems = MenuItemService.ListAll(false);

            if (isInstruction)
            {
                return EntityUtils.MapperList<MenuItem, InstructionMenuItemDTO>(listMenuItems.Where(x => x.Instruction && (x.ItemCode.Contains(filter) || x.Description1.Contains(filter))));
            }

            return EntityUtils.MapperList<MenuItem, InstructionMenuItemDTO>(listMenuItems.Where(x => x.ItemCode.StartsWith(filter) || x.Description1.StartsWith(filter)));

        }

        public IEnumerable<SubItemGroupDTO> ListSubItemGroups()
        {
            IEnumerable<SubItemGroup> listSubItemGroups = SubItemGroupService.ListAll(false);
            return EntityUtils.MapperList<SubItemGroup, SubItemGroupDTO>(listSubItemGroups);
        }

        public IEnumerable<InstructionLinkGroupDTO> ListLinkGroups()
        {
            IEnumerable<InstructionLinkGroup> listLinkGroups = InstructionLinkGroupService.ListAll(false);
            return EntityUtils.MapperList<InstructionLinkGroup, InstructionLinkGroupDTO>(listLinkGroups);
        }

        public IEnumerable<InstructionLinkGroupDTO> ListMenuInstructionGroups(string itemCode)
        {           
            IEnumerable<InstructionLinkGroup> listMenuInstructionGroups = base.GetService().ListMenuInstructionGroups(itemCode);
            return EntityUtils.MapperList<InstructionLinkGroup, InstructionLinkGroupDTO>(listMenuInstructionGroups);
        }

        /// <summary>
        /// Returns the stored links for one item, each carrying the linked menu item's
        /// descriptions. An item with no links, or a null result from the service, yields an empty
        /// list rather than null.
        /// </summary>
        public IList<InstructionLinkDTO> ListMenuInstructionLinks(string itemCode)
        {
            IEnumerable<InstructionLink> instructionLinks = base.GetService().ListByParentId(itemCode);
            IList<InstructionLinkDTO> instructionLinkDTOs = new List<InstructionLinkDTO>();

            if (instructionLinks != null && instructionLinks.Count() > 0)
            {
                // All linked menu items are fetched in one call keyed by the links' Code values,
                // so the loop below matches them in memory instead of querying once per link.
                IEnumerable<MenuItem> listMenuItems = MenuItemService.ListByItemCodes(instructionLinks.Select(x => x.Code));
                foreach (var link in instructionLinks)
                {
                    InstructionLinkDTO instructionLinkDto = EntityUtils.Mapper<InstructionLink, InstructionLinkDTO>(link);
                    MenuItem menu = listMenuItems.FirstOrDefault(x => x.ItemCode == link.Code);
                    // A link whose Code has no menu item keeps whatever descriptions the mapper
                    // copied.
                    if (menu != null) {
                        instructionLinkDto.Description1 = menu.Description1;
                        instructionLinkDto.CultureDescription = menu.CultureDescription;
                    }
                    instructionLinkDTOs.Add(instructionLinkDto);
                }
            }
            return instructionLinkDTOs;
        }

        /// <summary>
        /// Numbers the given links 1, 2, 3 in input order, discarding any ID they arrived with, and
        /// sets their ItemCode to itemCode, so callers need not fill in either field. A null link
        /// sequence still calls the service, passing an empty link list alongside the mapped
        /// groups.
        /// </summary>
        public void AddList(string itemCode, IList<InstructionLinkGroupDTO> listGroupDTOs, IEnumerable<InstructionLinkDTO> instructionLinks)
        {
            IList<InstructionLink> instructionEntities = new List<InstructionLink>();
            if (instructionLinks != null)
            {
                int i = 1;
                foreach (var instruction in instructionLinks)
                {
                    InstructionLink instructionLinkEntity = EntityUtils.Mapper<InstructionLinkDTO, InstructionLink>(instruction);
                    instructionLinkEntity.ItemCode = itemCode;
                    instructionLinkEntity.ID = i;
                    instructionEntities.Add(instructionLinkEntity);
                    i++;
                }
            }
            IList<InstructionLinkGroup> listGroups = EntityUtils.MapperList<InstructionLinkGroupDTO, InstructionLinkGroup>(listGroupDTOs);
            base.GetService().UpdateMenuInstructionLinks(itemCode, listGroups, instructionEntities);
        }

        /// <summary>
        /// Flattens the groups' links into one list for the service. IDs run on across groups
        /// instead of restarting: a Normal group with two links followed by a Substitution group
        /// with one gives IDs 1, 2 and 3. Each link's Kind is overwritten with its group's Kind,
        /// and a group with null Instructions is still saved. InstructionGroups itself must not be
        /// null. Success is reported unconditionally, so a failing service call surfaces only as an
        /// exception.
        /// </summary>
        public BooleanResult UpdateMenuInstructionLinks(InstructionLinkHeadDTO instructionLinkHead)
        {
            List<InstructionLink> instructionEntities = new List<InstructionLink>();
            List<InstructionLinkGroup> instructionGroups = new List<InstructionLinkGroup>();
            int i = 1;
            foreach (var group in instructionLinkHead.InstructionGroups)
            {
                InstructionLinkGroup instructionLinkGroup = EntityUtils.Mapper<InstructionLinkGroupDTO, InstructionLinkGroup>(group);
                if (group.Instructions != null)
                {
                    foreach (var instruction in group.Instructions)
                    {
                        InstructionLink instructionLinkEntity = EntityUtils.Mapper<InstructionLinkDTO, InstructionLink>(instruction);
                        instructionLinkEntity.ItemCode = instructionLinkHead.ItemCode;
                        instructionLinkEntity.Kind = group.Kind;
                        instructionLinkEntity.ID = i;
                        instructionEntities.Add(instructionLinkEntity);
                        i++;
                    }
                }
                instructionGroups.Add(instructionLinkGroup);
            }
            base.GetService().UpdateMenuInstructionLinks(instructionLinkHead.ItemCode, instructionGroups, instructionEntities);
            return BooleanResult.Value(true, LocalizeMessageType.OperateSuccess);
        }

        /// <summary>
        /// Builds the editing view for one item. It starts from the stored groups and appends,
        /// after them, one placeholder with an empty SubGroupCode for each missing kind among
        /// Normal, Substitution and Conditional, so all three kinds are present. Each stored link
        /// is then placed into the first group whose Kind equals the link's. A link whose Kind
        /// matches no group is left out.
        /// </summary>
        public InstructionLinkHeadDTO GetMenuInstructionLinks(string itemCode)
        {
            InstructionLinkHeadDTO instructionLinkHead = new InstructionLinkHeadDTO() { ItemCode = itemCode };
            IList<InstructionLinkGroupDTO> instructionGroups = EntityUtils.MapperList<InstructionLinkGroup, InstructionLinkGroupDTO>(InstructionLinkGroupService.ListByParentId(itemCode));

            // Because FirstOrDefault is used, if two stored groups share a kind, only the first
            // one receives links below.
            InstructionLinkGroupDTO instructionGroup = instructionGroups.FirstOrDefault(x => x.Kind == InstructionKind.Normal);
            if (instructionGroup == null) {             
                instructionGroup = new InstructionLinkGroupDTO() {
                    Kind = InstructionKind.Normal,
                    SubGroupCode = string.Empty
                };
                instructionGroups.Add(instructionGroup);
            }

            instructionGroup = instructionGroups.FirstOrDefault(x => x.Kind == InstructionKind.Substitution);
            if (instructionGroup == null) {             
                instructionGroup = new InstructionLinkGroupDTO() {
                    Kind = InstructionKind.Substitution,
                    SubGroupCode = string.Empty
                };
                instructionGroups.Add(instructionGroup);
            }

            instructionGroup = instructionGroups.FirstOrDefault(x => x.Kind == InstructionKind.Conditional);
            if (instructionGroup == null) {             
                instructionGroup = new InstructionLinkGroupDTO() {
                    Kind = InstructionKind.Conditional,
                    SubGroupCode = string.Empty
                };
                instructionGroups.Add(instructionGroup);
            }

            instructionLinkHead.InstructionGroups = instructionGroups;

            IEnumerable<InstructionLink> instructionLinks = base.GetService().ListByParentId(itemCode);

            if (instructionLinks != null && instructionLinks.Count() > 0)
            {
                IEnumerable<MenuItem> listMenuItems = MenuItemService.ListByItemCodes(instructionLinks.Select(x => x.Code));
                foreach (var link in instructionLinks)
                {
                    InstructionLinkDTO instructionLinkDto = EntityUtils.Mapper<InstructionLink, InstructionLinkDTO>(link);
                    MenuItem menu = listMenuItems.FirstOrDefault(x => x.ItemCode == link.Code);
                    if (menu != null) {
                        instructionLinkDto.Description1 = menu.Description1;
                        instructionLinkDto.CultureDescription = menu.CultureDescription;
                        // PriceList is replaced only when the menu item is found; otherwise it
                        // stays as mapped from the link.
                        instructionLinkDto.PriceList = new List<InstructionPriceDTO>();
                        // Each of the four sub-description slots becomes a price option only when
                        // its text is not blank. PriceKind is set to the slot number, the weekend
                        // and happy-hour prices are copied from that slot's plain price, and the
                        // culture text repeats the plain text. For example, a menu item with
                        // SubDescription "Small", SubDescription2 "Large" and the others empty
                        // yields two entries, with PriceKind 0 and 2.
                        if (!string.IsNullOrWhiteSpace(menu.SubDescription)) {
                            instructionLinkDto.PriceList.Add(new InstructionPriceDTO() {
                                SubDescription = menu.SubDescription,
                                CultureSubDescription = menu.SubDescription,
                                Price = menu.Price,
                                PackagePrice = menu.PackagePrice,
                                WeekendPrice = menu.Price,
                                HappyHourPrice = menu.Price,
                                PriceKind = 0
                            });
                        }
                        if (!string.IsNullOrWhiteSpace(menu.SubDescription1)) {
                            instructionLinkDto.PriceList.Add(new InstructionPriceDTO() {
                                SubDescription = menu.SubDescription1,
                                CultureSubDescription = menu.SubDescription1,
                                Price = menu.Price1,
                                PackagePrice = menu.PackagePrice1,
                                WeekendPrice = menu.Price1,
                                HappyHourPrice = menu.Price1,
                                PriceKind = 1
                            });
                        }
                        if (!string.IsNullOrWhiteSpace(menu.SubDescription2)) {
                            instructionLinkDto.PriceList.Add(new InstructionPriceDTO() {
                                SubDescription = menu.SubDescription2,
                                CultureSubDescription = menu.SubDescription2,
                                Price = menu.Price2,
                                PackagePrice = menu.PackagePrice2,
                                WeekendPrice = menu.Price2,
                                HappyHourPrice = menu.Price2,
                                PriceKind = 2
                            });
                        }
                        if (!string.IsNullOrWhiteSpace(menu.SubDescription3)) {
                            instructionLinkDto.PriceList.Add(new InstructionPriceDTO() {
                                SubDescription = menu.SubDescription3,
                                CultureSubDescription = menu.SubDescription3,
                                Price = menu.Price3,
                                PackagePrice = menu.PackagePrice3,
                                WeekendPrice = menu.Price3,
                                HappyHourPrice = menu.Price3,
                                PriceKind = 3
                            });
                        }
                    }
                    // Instructions is created just before the first link is added to a group.
                    InstructionLinkGroupDTO group = instructionGroups.FirstOrDefault(x => x.Kind == link.Kind);
                    if (group != null) {
                        if (group.Instructions == null) {
                            group.Instructions = new List<InstructionLinkDTO>();
                        }
                        group.Instructions.Add(instructionLinkDto);
                    }
                }
            }
            return instructionLinkHead;
        }

        /// <summary>
        /// Saves the links for a single group through UpdateMenuGroupInstructionLinks, numbering
        /// and stamping them as the list overload does. Unlike UpdateMenuInstructionLinks, the
        /// links' Kind is not overwritten from the group, so each keeps the Kind it arrived with.
        /// </summary>
        public void AddList(string itemCode, InstructionLinkGroupDTO listGroupDTO, IEnumerable<InstructionLinkDTO> instructionLinks)
        {
            IList<InstructionLink> instructionEntities = new List<InstructionLink>();
            if (instructionLinks != null)
            {
                int i = 1;
                foreach (var instruction in instructionLinks)
                {
                    InstructionLink instructionLinkEntity = EntityUtils.Mapper<InstructionLinkDTO, InstructionLink>(instruction);
                    instructionLinkEntity.ItemCode = itemCode;
                    instructionLinkEntity.ID = i;
                    instructionEntities.Add(instructionLinkEntity);
                    i++;
                }
            }
            InstructionLinkGroup lisstGroupEntities = EntityUtils.Mapper<InstructionLinkGroupDTO, InstructionLinkGroup>(listGroupDTO);
            base.GetService().UpdateMenuGroupInstructionLinks(itemCode, lisstGroupEntities, instructionEntities);
        }
    }
}
