/*
 * Builds admin setup views for sub-menu link heads and their ordered detail rows, and saves them,
 * by joining head, detail, menu item, category and group-link data from the injected services.
 * Reads map head entities to DTOs and then copy descriptions, item group and categories from the
 * menu item that shares the head's item code. Writes create or update that menu item, then delete
 * the head and all of its detail rows and re-add them inside one unit of work, numbering details
 * from 1. GetService() from the base facade supplies the detail-row service that every method uses
 * for detail rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    /// <summary>
    /// The base facade is typed on the detail service, DTO and entity, so GetService() returns the
    /// service for SubmenuLinkDetail rows while the head rows go through SubmenuLinkHeadService.
    /// </summary>
    public class SubmenuLinkSetupFacade : BaseSetupFacade<ISubmenuLinkDetailService, SubmenuLinkDetailDTO, SubmenuLinkDetail> , ISetupFacade<SubmenuLinkDetailDTO> 
    {
        /// <summary>
        /// Ninject fills these properties when it activates the facade; an instance built with new
        /// has them all null, and every method here would then fail.
        /// </summary>
        [Inject]
        public ISubmenuLinkHeadService SubmenuLinkHeadService { get; set; }

        [Inject]
        public IMenuItemService MenuItemService { get; set; }

        [Inject]
        public IMenuCategoryService MenuCategoryService { get; set; }

        [Inject]
        public ISequenceRepository SequenceRepository { get; set; }

        [Inject]
        public ICategoryMenuItemService CategoryMenuItemService { get; set; }

        [Inject]
        public IMenuGroupLinkCategoryService MenuGroupLinkCategoryService { get; set; }

        /// <summary>
        /// The filter must not be null, because string.Contains and StartsWith throw on a null
        /// argument. Matching is case-sensitive and ordinal only as far as the runtime's defaults
        /// go.
        /// </summary>
        public IEnumerable<SubMenuItemDTO> ListMenuItems(bool isInstruction, string filter, string category)
        {
            IEnumerable<MenuItem> menuItems = null;

            // A blank or whitespace category lists every menu item through ListAll(false); any
            // other value narrows the list to that category before the text filter runs.
            if (string.IsNullOrWhiteSpace(category))
            {
                menuItems = MenuItemService.ListAll(false);
            }
            else
            {
                menuItems = MenuItemService.ListCategoryMenuItems(category);
            }

            if (isInstruction)
            {
                // Instruction items match when the filter appears anywhere in the code or first
                // description, so "SALT" matches code "XSALT1" here but not on the prefix path
                // below.
                return EntityUtils.MapperList<MenuItem, SubMenuItemDTO>(menuItems.Where(x=>x.Instruction==true && (x.ItemCode.Contains(filter) || x.Description1.Contains(filter))));
            }

            // This path matches by prefix only and does not exclude instruction items, so an item
            // whose Instruction flag is true can still appear when its code or description starts
            // with the filter.
            return EntityUtils.MapperList<MenuItem, SubMenuItemDTO>(menuItems.Where(x=>x.ItemCode.StartsWith(filter) || x.Description1.StartsWith(filter)));
        }

        public IEnumerable<SubmenuLinkHeadDTO> ListGroupSubmenuLinkHead(string groupCode, bool isSubCategory)
        {
            // Heads are filtered by their SubCategory flag and by the group: a head is returned
            // only when at least one of its categories is linked to the requested group.
            var linkHeadList = SubmenuLinkHeadService.ListAll(false).Where(x=>x.SubCategory == isSubCategory);

            var menuGroupLinkCategoryList = MenuGroupLinkCategoryService.ListMenuGroupByGroupCode(groupCode);

            IList<SubmenuLinkHeadDTO> result = new List<SubmenuLinkHeadDTO>();
            // linkHeadList is a deferred Where over ListAll, so Count(), the Select below and the
            // foreach each enumerate it again.
            if (linkHeadList.Count() > 0)
            {
                // Menu items are fetched in one call for all head codes and then matched in
                // memory, rather than fetched one call per head.
                var menuItemList = MenuItemService.ListByItemCodes(linkHeadList.Select(x => x.ItemCode));

                var menuCategoryList = MenuCategoryService.ListByCategoryCodes(menuItemList.Select(x => x.CategoryCode));

                // A category is kept only when its Code equals some group link's CategoryCode; for
                // example, with group links for codes C1 and C2 and menu categories C1 and C3,
                // only C1 is kept.
                menuCategoryList = menuCategoryList.Where(x=>menuGroupLinkCategoryList.Any(p=>p.CategoryCode == x.Code));

                foreach (var linkHead in linkHeadList)
                {
                    // A head with no menu item of the same code is left out of the result.
                    var menuItemHead = menuItemList.FirstOrDefault(x => x.ItemCode == linkHead.ItemCode);

                    if (menuItemHead != null)
                    {
                        var menuCategory = menuCategoryList.Where(x => x.Code == menuItemHead.CategoryCode);

                        // A head whose categories all fall outside the group is skipped.
                        if (menuCategory.Any())
                        {
                            // The head mapping supplies head fields such as SubCategory;
                            // everything else on the DTO comes from the matching menu item.
                            var itemDTO = EntityUtils.Mapper<SubmenuLinkHead, SubmenuLinkHeadDTO>(linkHead);
                            itemDTO.Description = menuItemHead.Description1;
                            itemDTO.Description1 = menuItemHead.Description1;
                            itemDTO.Description2 = menuItemHead.Description2;
                            itemDTO.Description3 = menuItemHead.Description3;
                            itemDTO.Description4 = menuItemHead.Description4;
                            itemDTO.CultureDescription = menuItemHead.CultureDescription;
                            itemDTO.ItemGroup = menuItemHead.ItemGroup;
                            itemDTO.CategoryList = EntityUtils.MapperList<MenuCategory, CategorySimpleDTO>(menuCategory);

                            result.Add(itemDTO);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The result always has an Items list and the requested ItemCode, even when no head row
        /// exists, so callers can use it to start a new link.
        /// </summary>
        public SubmenuLinkHeadDTO GetSubmenuLinkHead(string itemCode)
        {
            var result = EntityUtils.Mapper<SubmenuLinkHead, SubmenuLinkHeadDTO>(SubmenuLinkHeadService.GetById(itemCode));

            if (result != null)
            {
                // Detail rows are found by the head's item code, which each detail row stores as
                // its parent.
                var linkDetailList = GetService().ListByParentId(itemCode);
                result.Items = new List<SubmenuLinkDetailDTO>();
                if (linkDetailList != null && linkDetailList.Count() != 0)
                {
                    var menuItemList = MenuItemService.ListByItemCodes(linkDetailList.Select(x => x.SubMenuCode));

                    foreach (var link in linkDetailList)
                    {
                        var dto = EntityUtils.Mapper<SubmenuLinkDetail, SubmenuLinkDetailDTO>(link);
                        // A detail whose target menu item is missing is still returned, just
                        // without Description1 and CultureDescription.
                        var item = menuItemList.FirstOrDefault(x => x.ItemCode == link.SubMenuCode);
                        if (item != null)
                        {
                            dto.Description1 = item.Description1;
                            dto.CultureDescription = item.CultureDescription;
                        }
                        result.Items.Add(dto);
                    }
                }
            }
            else
            {
                // When mapping gives null, which happens when no head is stored, an empty shell is
                // built so the menu-item fields below can still be filled.
                result = new SubmenuLinkHeadDTO()
                {
                    ItemCode = itemCode,
                    Items = new List<SubmenuLinkDetailDTO>()
                };
            }

            // This runs whether or not a head exists, so a menu item with no link rows still
            // returns its descriptions and categories.
            var linkCodeMenuItem = MenuItemService.GetById(itemCode);
            if (linkCodeMenuItem != null)
            {
                var categoryMenuItem = CategoryMenuItemService.CategoryMenuItems(linkCodeMenuItem.ItemCode);

                var menuCategoryList = MenuCategoryService.ListByCategoryNames(categoryMenuItem.Select(x => x.Category));

                FillMenuLinkHeadFields(result, linkCodeMenuItem, menuCategoryList);
            }

            return result;
        }

        /// <summary>
        /// Detail rows are split by their target: a target that is itself a head with SubCategory
        /// set goes to SubCategoryItems, and any other target goes to Items.
        /// </summary>
        public SubmenuLinkHeadDivisionDTO GetSubmenuLinkDivision(string itemCode)
        {
            var result = EntityUtils.Mapper<SubmenuLinkHead, SubmenuLinkHeadDivisionDTO>(SubmenuLinkHeadService.GetById(itemCode));

            if (result != null)
            {
                var linkDetailList = GetService().ListByParentId(itemCode);
                result.Items = new List<SubmenuLinkDetailDTO>();
                result.SubCategoryItems = new List<SubmenuLinkHeadBasicDTO>();
                if (linkDetailList != null && linkDetailList.Count() != 0)
                {
                    // Targets are looked up with ListByIds here, while GetSubmenuLinkHead uses
                    // ListByItemCodes, and both are matched on ItemCode.
                    var menuItemList = MenuItemService.ListByIds(linkDetailList.Select(x => x.SubMenuCode));
                    // Looking up heads for the target codes finds which targets are themselves
                    // nested sub-category links.
                    var submenuLinkHeadList = SubmenuLinkHeadService.ListByIds(menuItemList.Select(x => x.ItemCode));

                    foreach (var link in linkDetailList)
                    {
                        var menuItemHead = menuItemList.FirstOrDefault(x => x.ItemCode == link.SubMenuCode);
                        var submenuLinkHead = submenuLinkHeadList.FirstOrDefault(x => x.ItemCode == link.SubMenuCode);

                        // Unlike GetSubmenuLinkHead, a detail whose target menu item is missing is
                        // dropped entirely rather than returned without descriptions.
                        if (menuItemHead != null)
                        {
                            // Categories are fetched with one service call per detail row, but
                            // only the sub-category branch uses them.
                            var menuCategoryList = MenuCategoryService.ListByItemCode(menuItemHead.ItemCode);
                            // For example, with details pointing to A and B, where A has its own
                            // head with SubCategory true and B has none, A becomes a
                            // SubCategoryItems entry and B an Items entry.
                            if (submenuLinkHead != null && submenuLinkHead.SubCategory)
                            {
                                // The nested entry is built from the target's head, not from the
                                // detail row, so the detail's own fields such as OrderIndex are
                                // not carried into it.
                                var subCategoryDTO = EntityUtils.Mapper<SubmenuLinkHead, SubmenuLinkHeadBasicDTO>(submenuLinkHead);

                                FillMenuLinkHeadFields(subCategoryDTO, menuItemHead, menuCategoryList);

                                result.SubCategoryItems.Add(subCategoryDTO);
                            }
                            else
                            {
                                var dto = EntityUtils.Mapper<SubmenuLinkDetail, SubmenuLinkDetailDTO>(link);
                                dto.Description1 = menuItemHead.Description1;
                                dto.CultureDescription = menuItemHead.CultureDescription;
                                result.Items.Add(dto);
                            }
                        }
                    }
                }
            }
            else
            {
                // Both lists start empty so callers never receive null collections when no head
                // exists.
                result = new SubmenuLinkHeadDivisionDTO()
                {
                    ItemCode = itemCode,
                    Items = new List<SubmenuLinkDetailDTO>(),
                    SubCategoryItems = new List<SubmenuLinkHeadBasicDTO>(),
                };
            }

            var linkCodeMenuItem = MenuItemService.GetById(itemCode);
            if (linkCodeMenuItem != null)
            {
                var categoryMenuItem = CategoryMenuItemService.CategoryMenuItems(itemCode);

                var menuCategoryList = MenuCategoryService.ListByCategoryNames(categoryMenuItem.Select(x => x.Category));

                FillMenuLinkHeadFields(result, linkCodeMenuItem, menuCategoryList);
            }

            return result;
        }

        /// <summary>
        /// The method takes the shared base DTO type, so it fills the full head DTO, the division
        /// DTO and the nested sub-category entries alike. A null menu item leaves the DTO
        /// unchanged, and Description is always set to the same text as Description1.
        /// </summary>
        private void FillMenuLinkHeadFields(SubmenuLinkHeadBasicDTO linkHeadDTO, MenuItem menuItemHead, IEnumerable<MenuCategory> menuCategoryList)
        {
            if (menuItemHead != null)
            {
                linkHeadDTO.Description = menuItemHead.Description1;
                linkHeadDTO.Description1 = menuItemHead.Description1;
                linkHeadDTO.Description2 = menuItemHead.Description2;
                linkHeadDTO.Description3 = menuItemHead.Description3;
                linkHeadDTO.Description4 = menuItemHead.Description4;
                linkHeadDTO.CultureDescription = menuItemHead.CultureDescription;
                linkHeadDTO.CategoryList = EntityUtils.MapperList<MenuCategory, CategorySimpleDTO>(menuCategoryList);
                linkHeadDTO.ItemGroup = menuItemHead.ItemGroup;
            }
        }

        public BooleanResult AddSubmenuLink(SubmenuLinkHeadDTO submenuLinkHead)
        {
            // A blank code is replaced from the MENU_ITEM_SUB sequence, using a different prefix
            // argument depending on whether the deploy type is Cloud.
            if (string.IsNullOrWhiteSpace(submenuLinkHead.ItemCode))
            {
                if (QuokkaStaticConfig.DeployType == Infrastructure.Common.Config.DeployTypeEnum.Cloud)
                {
                    submenuLinkHead.ItemCode = SequenceRepository.GetNextStringSequence("MENU_ITEM_SUB", "~", 3, 1);
                }
                else
                {
                    submenuLinkHead.ItemCode = SequenceRepository.GetNextStringSequence("MENU_ITEM_SUB", "$", 3, 1);
                }
            }

            // A sub-menu head is also a menu item, so an existing menu item with the same code
            // blocks creation, whether the code was supplied or generated.
            var existingItem = MenuItemService.GetById(submenuLinkHead.ItemCode);

            if (existingItem != null)
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(Common.QuokkaMessageType.SubLinkHeadAlreadyExists, submenuLinkHead.ItemCode));
            }

            // CategoryList must not be null, because Select throws on a null source.
            // OnlyShowOnSubMenu marks the new item as a sub-menu-only entry, and its categories
            // are passed as names for SaveMenu to store.
            existingItem = new MenuItem()
            {
                ItemCode = submenuLinkHead.ItemCode,
                Active = true,
                DefaultQty = 1M,
                Instruction = false,
                OpenPrice = false,
                OnlyShowOnSubMenu = true,
                Description1 = submenuLinkHead.Description1,
                Description2 = submenuLinkHead.Description2,
                Description3 = submenuLinkHead.Description3,
                Description4 = submenuLinkHead.Description4,
                CategoryNames = submenuLinkHead.CategoryList.Select(x => x.Category).ToList(),
                ItemGroup = submenuLinkHead.ItemGroup,
                SubCategory = submenuLinkHead.SubCategory,
            };

            var linkHead = EntityUtils.Mapper<SubmenuLinkHeadDTO, SubmenuLinkHead>(submenuLinkHead);
            var linkDetailList = new List<SubmenuLinkDetail>();
            if (submenuLinkHead.Items != null)
            {
                foreach (var item in submenuLinkHead.Items)
                {
                    var linkDetail = EntityUtils.Mapper<SubmenuLinkDetailDTO, SubmenuLinkDetail>(item);
                    // Each detail is tied to the head's code, overriding whatever ItemCode the
                    // incoming detail DTO had, so a generated code also reaches the details.
                    linkDetail.ItemCode = submenuLinkHead.ItemCode;
                    linkDetailList.Add(linkDetail);
                }
            }

            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                // The steps share one unit of work, and Complete is reached only after every write
                // succeeds; an exception skips it.
                MenuItemService.SaveMenu(existingItem);
                // Removing first clears any head or detail rows already stored under this code, so
                // the adds below never duplicate them.
                SubmenuLinkHeadService.RemoveById(linkHead);
                GetService().RemoveByParentId(linkHead.ItemCode);
                // A head row is added only when there is at least one detail, so a link with no
                // items leaves just the menu item saved.
                if (linkDetailList.Count > 0)
                {
                    SubmenuLinkHeadService.Add(linkHead);
                    int orderIndex = 1;
                    foreach (var item in linkDetailList)
                    {
                        // OrderIndex follows the incoming item order starting at 1, so three items
                        // get 1, 2 and 3, whatever order values the DTOs carried.
                        item.OrderIndex = orderIndex;
                        GetService().Add(item);
                        orderIndex++;
                    }
                }
                unitOfWork.Complete();
            }
            return BooleanResult.Value(true);
        }

        public BooleanResult UpdateSubmenuLink(SubmenuLinkHeadDTO submenuLinkHead)
        {
            var existingItem = MenuItemService.GetById(submenuLinkHead.ItemCode);
            if (existingItem == null)
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(Common.QuokkaMessageType.SubLinkHeadNotExists, submenuLinkHead.ItemCode));
            }

            bool modified = false;
            // A blank value keeps the stored one, so this method cannot clear a description or
            // item group, only replace it.
            if (!String.IsNullOrWhiteSpace(submenuLinkHead.Description1))
            {
                modified = true;
                existingItem.Description1 = submenuLinkHead.Description1;
            }

            if (!String.IsNullOrWhiteSpace(submenuLinkHead.Description2))
            {
                modified = true;
                existingItem.Description2 = submenuLinkHead.Description2;
            }

            if (!String.IsNullOrWhiteSpace(submenuLinkHead.Description3))
            {
                modified = true;
                existingItem.Description3 = submenuLinkHead.Description3;
            }

            if (!String.IsNullOrWhiteSpace(submenuLinkHead.Description4))
            {
                modified = true;
                existingItem.Description4 = submenuLinkHead.Description4;
            }

            if (!String.IsNullOrWhiteSpace(submenuLinkHead.ItemGroup))
            {
                modified = true;
                existingItem.ItemGroup = submenuLinkHead.ItemGroup;
            }

            // SubCategory is a boolean, so it is compared directly and can be switched either way,
            // unlike the text fields above.
            if (submenuLinkHead.SubCategory != existingItem.SubCategory)
            {
                modified = true;
                existingItem.SubCategory = submenuLinkHead.SubCategory;
            }

            var linkHead = EntityUtils.Mapper<SubmenuLinkHeadDTO, SubmenuLinkHead>(submenuLinkHead);
            var linkDetailList = new List<SubmenuLinkDetail>();
            if (submenuLinkHead.Items != null)
            {
                foreach (var item in submenuLinkHead.Items)
                {
                    var linkDetail = EntityUtils.Mapper<SubmenuLinkDetailDTO, SubmenuLinkDetail>(item);
                    linkDetail.ItemCode = submenuLinkHead.ItemCode;
                    linkDetailList.Add(linkDetail);
                }
            }

            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                // The menu item is written only when a field changed, but category and link rows
                // below are always replaced.
                if (modified) 
                {
                    MenuItemService.UpdateById(existingItem, existingItem.ItemCode);
                }

                // CategoryList must not be null, as the foreach would throw on it. Both timestamps
                // read DateTime.Now separately, so they can differ by a tick.
                IList<CategoryMenuItem> newCategoryMenuItemList = new List<CategoryMenuItem>();

                foreach (var m in submenuLinkHead.CategoryList)
                {
                    var newCategoryMenuItem = new CategoryMenuItem()
                    {
                        Category = m.Category,
                        ItemCode = existingItem.ItemCode,
                        CreatedAt = DateTime.Now,
                        UpdatedAt = DateTime.Now
                    };

                    newCategoryMenuItemList.Add(newCategoryMenuItem);
                }

                // All category links for the item are deleted and then re-added from the request,
                // so any category left out of CategoryList is removed.
                CategoryMenuItemService.RemoveByParentId(existingItem.ItemCode);

                foreach (var m in newCategoryMenuItemList)
                {
                    CategoryMenuItemService.Add(m);
                }

                // As in AddSubmenuLink, the head and all details are rebuilt from the request; an
                // update with no items deletes the head row and leaves none.
                SubmenuLinkHeadService.RemoveById(linkHead);
                GetService().RemoveByParentId(linkHead.ItemCode);
                if (linkDetailList.Count > 0)
                {
                    SubmenuLinkHeadService.Add(linkHead);
                    int orderIndex = 1;
                    foreach (var item in linkDetailList)
                    {
                        item.OrderIndex = orderIndex;
                        GetService().Add(item);
                        orderIndex++;
                    }
                }
                unitOfWork.Complete();
            }
            return BooleanResult.Value(true);
        }

        /// <summary>
        /// Returns the stored heads mapped directly, without menu-item descriptions or categories.
        /// </summary>
        public IEnumerable<SubmenuLinkHeadDTO> ListLinkHead()
        {
            return EntityUtils.MapperList<SubmenuLinkHead, SubmenuLinkHeadDTO>(SubmenuLinkHeadService.ListAll(false));
        }

        public IEnumerable<SubmenuLinkHeadDTO> ListAllSubmenuLink()
        {
            // Only heads flagged SubCategory are listed, and unlike ListGroupSubmenuLinkHead there
            // is no group filter.
            var linkHeadList = SubmenuLinkHeadService.ListAll(false).Where(x=>x.SubCategory);
            IList<SubmenuLinkHeadDTO> result = new List<SubmenuLinkHeadDTO>();
            if (linkHeadList.Count() > 0)
            {
                var menuItemList = MenuItemService.ListByItemCodes(linkHeadList.Select(x => x.ItemCode));
                var menuCategoryList = MenuCategoryService.ListByCategoryCodes(menuItemList.Select(x => x.CategoryCode));

                foreach (var linkHead in linkHeadList)
                {
                    var menuItemHead = menuItemList.FirstOrDefault(x => x.ItemCode == linkHead.ItemCode);

                    if (menuItemHead != null)
                    {
                        // Categories are resolved per head by name, costing two service calls for
                        // each head that has a menu item.
                        var cat = CategoryMenuItemService.CategoryMenuItems(menuItemHead.ItemCode);

                        var menuCategory = MenuCategoryService.ListByCategoryNames(cat.Select(x => x.Category));

                        // Only a null result skips the head; an empty category list still adds the
                        // head, where ListGroupSubmenuLinkHead would skip it.
                        if (menuCategory != null)
                        {
                            var itemDTO = EntityUtils.Mapper<SubmenuLinkHead, SubmenuLinkHeadDTO>(linkHead);
                            itemDTO.Description = menuItemHead.Description1;
                            itemDTO.Description1 = menuItemHead.Description1;
                            itemDTO.Description2 = menuItemHead.Description2;
                            itemDTO.Description3 = menuItemHead.Description3;
                            itemDTO.Description4 = menuItemHead.Description4;
                            itemDTO.CultureDescription = menuItemHead.CultureDescription;
                            itemDTO.ItemGroup = menuItemHead.ItemGroup;
                            itemDTO.CategoryList = EntityUtils.MapperList<MenuCategory, CategorySimpleDTO>(menuCategory);

                            result.Add(itemDTO);
                        }
                    }
                }
            }
            return result;
        }
    }
}
