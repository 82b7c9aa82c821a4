/*
 * Serves an admin screen that manages the items related to a menu item, working with three
 * services: the two injected ones and the relation service that the base class supplies through
 * GetService(). ListMenuInstructionLinks reads an item's instruction links and copies each linked
 * menu item's descriptions onto it. ListMenuItemRelations turns the stored relations into DTOs.
 * AddList sends the whole relation set for one item to the service in a single call.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Admin.Facade;

namespace Ralvario.Quokka.Admin.Facade
{
    public class MenuItemRelationSetupFacade : BaseSetupFacade<IMenuItemRelationService, MenuItemRelationDTO, MenuItemRelation>, ISetupFacade<MenuItemRelationDTO>
    {
        [Inject]
        public IMenuItemService MenuItemService { get; set; }

        [Inject]
        public IInstructionLinkService InstructionLinkService { get; set; }

        public IList<InstructionLinkDTO> ListMenuInstructionLinks(string itemCode)
        {
            var instructionLinks = InstructionLinkService.ListByParentId(itemCode);
            IList<InstructionLinkDTO> result = new List<InstructionLinkDTO>();
            if (instructionLinks != null && instructionLinks.Count() != 0)
            {
                // All linked menu items are fetched in one batch by their codes, rather than with
                // one lookup per link, and then matched in memory.
                var menuItems = MenuItemService.ListByItemCodes(instructionLinks.Select(x => x.Code));
                foreach (var link in instructionLinks)
                {
                    var itemLinkDTO = link.Mapper<InstructionLink, InstructionLinkDTO>();
                    var menuItem = menuItems.FirstOrDefault(x => x.ItemCode == link.Code);
                    // A link whose code matches no menu item is still returned, but with only the
                    // values the mapper copied.
                    if (menuItem != null)
                    {
                        itemLinkDTO.Description1 = menuItem.Description1;
                        itemLinkDTO.CultureDescription = menuItem.CultureDescription;
                    }
                    // Only the first link for each code is kept, so links with codes A, B, A give
                    // a result of A, B.
                    if (!result.Any(x => x.Code == link.Code))
                    {
                        result.Add(itemLinkDTO);
                    }
                }
            }
            return result;
        }

        public IList<MenuItemRelationDTO> ListMenuItemRelations(string itemCode)
        {
            var relations = GetService().ListMenuItemRelations(itemCode);
            IList<MenuItemRelationDTO> result = new List<MenuItemRelationDTO>();
            // A null or empty relation list gives an empty result, never null.
            if (relations != null && relations.Count() != 0)
            {
                foreach (var relation in relations)
                {
                    var relationDTO = relation.Mapper<MenuItemRelation, MenuItemRelationDTO>();
                    result.Add(relationDTO);
                }
            }
            return result;
        }

        public void AddList(string itemCode, IEnumerable<MenuItemRelationDTO> instructionLinks)
        {
            var list = new List<MenuItemRelation>();
            if (instructionLinks != null)
            {
                foreach (var link in instructionLinks)
                {
                    var itemlink = link.Mapper<MenuItemRelationDTO, MenuItemRelation>();
                    // Each relation is tied to the given itemCode, whatever the DTO carried.
                    itemlink.ItemCode = itemCode;
                    list.Add(itemlink);
                }
            }
            // This call runs even when the input is null, and then passes an empty list for the
            // item.
            GetService().UpdateMenuItemRelations(itemCode, list);
        }
    }
}
