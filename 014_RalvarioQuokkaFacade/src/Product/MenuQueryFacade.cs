/*
 * Serves the menu to the ordering terminals from the menu, link, note and time-window services:
 * groups, categories and items are read, filtered by Enable/Active, by ShowOn for the order type
 * and, for the current menu, by which groups are open, then mapped to DTOs. Every item list passes
 * through MapItems, which adds the flags telling a terminal whether an item opens a choice page.
 * Sub-menus are walked recursively by BuildRelation, which carries the set of codes on the current
 * path so that circular links end. The sold-out and stock methods write back through the item
 * service and flag the item for sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using SubmenuLinkDetailDTO = Ralvario.Quokka.Admin.Facade.Dtos.SubmenuLinkDetailDTO;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Facade.Assemblers;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Product
{
    /// <summary>
    /// The menu as the ordering terminals read it: groups, categories, items and the instruction
    /// and sub-menu links of an item, plus the sold-out and stock switches. Only enabled categories
    /// and active items are listed; orderType (OrderTypeEnum, 0 for all) keeps the categories shown
    /// on that order type's menu.
    /// </summary>
    public class MenuQueryFacade
    {
        /// <summary>
        /// Ninject sets these properties after construction, so every method needs an instance
        /// built by the kernel; a plain new leaves all services null.
        /// </summary>
        [Inject] public IMenuGroupService MenuGroupService { get; set; }
        [Inject] public IMenuGroupTimesService MenuGroupTimesService { get; set; }
        [Inject] public IMenuCategoryService MenuCategoryService { get; set; }
        [Inject] public IMenuItemService MenuItemService { get; set; }
        [Inject] public IInstructionLinkService InstructionLinkService { get; set; }
        [Inject] public ISubItemGroupService SubItemGroupService { get; set; }
        [Inject] public IMenuItemRelationService MenuItemRelationService { get; set; }
        [Inject] public ISubmenuLinkHeadService SubmenuLinkHeadService { get; set; }
        [Inject] public ISubmenuLinkDetailService SubmenuLinkDetailService { get; set; }
        [Inject] public IPresetNotesService PresetNotesService { get; set; }
        [Inject] public ISyncBusDataTableService SyncBusDataTableService { get; set; }

        public IEnumerable<MenuGroupDTO> ListMenuGroups()
        {
            // ListAll(true) is passed through unfiltered, so every group comes back, each with
            // TimeActive worked out against the current local time.
            return MapGroups(MenuGroupService.ListAll(true));
        }

        /// <summary>
        /// Groups offered on the kiosk or the table-ordering (TO) tablets.
        /// </summary>
        public IEnumerable<MenuGroupDTO> ListKtoMenuGroups()
        {
            // A group is kept when either flag is set, so a group meant only for the tablets still
            // appears here.
            return MapGroups(MenuGroupService.ListAll(true).Where(x => x.ApplyToKiosk || x.ApplyToRalvarioTO));
        }

        public IEnumerable<MenuCategoryDTO> ListMenuCategories()
        {
            // Disabled categories are left out, but no order-type filter is applied, unlike
            // ListGroupMenuCategories.
            return MapCategories(MenuCategoryService.ListAllWithGroupCode().Where(x => x.Enable));
        }

        public IEnumerable<MenuCategoryDTO> ListGroupMenuCategories(string groupCode, int orderType)
        {
            return MapCategories(ListGroupCategories(groupCode, orderType));
        }

        public IEnumerable<MenuCategoryItemDTO> ListGroupCategoryMenuItems(string groupCode, int orderType)
        {
            return MapCategoryItems(ListGroupCategories(groupCode, orderType));
        }

        public IEnumerable<MenuItemDTO> ListCategoryCodeMenuItems(string category)
        {
            // Items where Active is false are dropped before mapping. Sold-out items are kept,
            // with SoldOut copied by the assembler.
            return MapItems(MenuItemService.ListCategoryCodeMenuItems(category).Where(x => x.Active));
        }

        /// <summary>
        /// Categories with their items from the given groups (comma separated; empty for all) whose
        /// time windows contain currentTime ("HH:mm"); a group without windows is always open.
        /// </summary>
        public IEnumerable<MenuCategoryItemDTO> ListCurrentMenuItems(string currentTime, int orderType, string menuGroups)
        {
            // Blank entries and spaces are removed. " A, ,B" gives ["A","B"], and a null or empty
            // string gives an empty list, which OCListCurrentMenuItems reads as every group.
            return OCListCurrentMenuItems(currentTime, orderType,
                (menuGroups ?? "").Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToList());
        }

        public IEnumerable<MenuCategoryItemDTO> OCListCurrentMenuItems(string currentTime, int orderType, List<string> menuGroups)
        {
            // Open groups are worked out once, so the time check is not repeated for each group.
            var openGroups = OpenGroupCodes(currentTime);
            // Groups are kept in ListAll order, and only those that are both open and asked for
            // (or all open ones when the list is null or empty) go on.
            var groups = MenuGroupService.ListAll(true).Select(x => x.Code)
                .Where(x => openGroups.Contains(x) && (menuGroups == null || menuGroups.Count == 0 || menuGroups.Contains(x)));
            // A category found under two open groups is kept once, from the first group in ListAll
            // order, and its MenuGroupCode names that group. The merged list is then put in
            // OrderIndex order across all groups.
            var categories = groups.SelectMany(x => ListGroupCategories(x, orderType))
                .GroupBy(x => x.Code).Select(x => x.First()).OrderBy(x => x.OrderIndex);
            return MapCategoryItems(categories);
        }

        /// <summary>
        /// The items of the codes, mapped as GetMenuItem does; unknown codes are left out.
        /// </summary>
        public IEnumerable<MenuItemDTO> MapperMenuItemList(List<string> itemCodes)
        {
            // Nothing is checked here for Active, so inactive items among the codes are returned
            // too.
            return MapItems(MenuItemService.ListByItemCodes(itemCodes));
        }

        public MenuItemDTO GetMenuItem(string itemCode)
        {
            var item = MenuItemService.GetById(itemCode);
            // A missing code gives null rather than an exception; otherwise the single item goes
            // through MapItems so its link flags are set.
            return item == null ? null : MapItems(new[] { item }).First();
        }

        /// <summary>
        /// The active item carrying the barcode on any size, with that size as its default price;
        /// null when none matches or none of its categories is shown for orderType.
        /// </summary>
        public MenuItemDTO GetMenuItemByBarcode(string barcode, int orderType)
        {
            var item = MenuItemService.GetMenuItemByBarcode(barcode);
            if (item == null)
            {
                return null;
            }
            // All categories holding the item are fetched so the order-type rule can be checked
            // against any of them.
            var categories = MenuCategoryService.ListByItemCode(item.ItemCode);
            // An item in no category passes; an item in categories where none is shown for
            // orderType is hidden. With orderType 0, ShowOn always returns true.
            if (categories.Any() && !categories.Any(x => ShowOn(x, orderType)))
            {
                return null;
            }
            var dto = MapItems(new[] { item }).First();
            // The price row that carries the scanned barcode becomes the default; if none matches,
            // the first price is used, and with no prices DefaultPrice is null.
            dto.DefaultPrice = dto.PriceList.FirstOrDefault(x => x.BarCode == barcode) ?? dto.PriceList.FirstOrDefault();
            return dto;
        }

        /// <summary>
        /// Marks the item sold out (or back on sale) and flags it for the sold-out sync job.
        /// </summary>
        public bool MenuItemSoldOut(ItemSoldOutReq req)
        {
            // An unknown code is reported by throwing, unlike MenuItemStockControl, which returns
            // a false result.
            if (MenuItemService.GetById(req.ItemCode) == null)
            {
                throw new MessageException(QuokkaMessageType.NotFound);
            }
            // The local time is passed as the change time, and the final true sets the sync flag
            // for the sold-out job.
            return MenuItemService.UpdateMenuItemSoldOut(req.ItemCode, req.IsSoldOut, DateUtils.LocalTime, true);
        }

        /// <summary>
        /// Switches stock control and sets the stock; the change is queued for the stock sync job.
        /// </summary>
        public BooleanResult MenuItemStockControl(ItemStockControlReq req)
        {
            var item = MenuItemService.GetById(req.ItemCode);
            if (item == null)
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.NotFound));
            }
            // Turning stock control off keeps the stored StockQty as it was; only turning it on
            // overwrites the quantity.
            item.StockControl = req.StockControl;
            if (req.StockControl)
            {
                item.StockQty = req.StockQty;
            }
            // Setting the sold-out sync flag on the entity before UpdateById makes the flag part
            // of the same save.
            item.SoldOutSyncFlag = true;
            var result = MenuItemService.UpdateById(item, item.ItemCode);
            // The stock sync row is added whatever UpdateById returned, and that result is passed
            // back to the caller unchanged.
            SyncBusDataTableService.addMenuItemStockSyncBusData(item.ItemCode);
            return result;
        }

        /// <summary>
        /// The instruction groups, item relations and preset notes offered when the item is ordered.
        /// </summary>
        public MenuItemRelateDTO GetMenuItemRelateInfo(string itemCode)
        {
            var result = new MenuItemRelateDTO { ItemCode = itemCode };
            // All links are kept, duplicates included, so the assembler sees each occurrence of a
            // code.
            var links = ListMenuInstructionLinks(itemCode, false);
            result.InstructionGroupList = InstructionlinkGroupAssembler.MapperInstructionlinkGroupList(
                InstructionLinkService.ListMenuInstructionGroups(itemCode), SubItemGroupService.ListAll(true), links);
            // Each relation pairs a linked item code with the code it relates to; the terminal
            // applies these as its relate rules.
            result.InstructionRelations = MenuItemRelationService.ListMenuItemRelations(itemCode)
                .Select(x => new InstructionRelationDTO { Code = x.LinkItemCode, RelateCode = x.RelateItemCode }).ToList();
            result.ExistRelateRule = result.InstructionRelations.Count > 0;
            var item = MenuItemService.GetById(itemCode);
            // Notes are loaded only when the item exists and names a note group; otherwise
            // MenuNoteList is left as the DTO's initial value.
            if (!string.IsNullOrWhiteSpace(item?.NoteGroupCode))
            {
                // Notes are put in OrderIndex order here because the service's order is not relied
                // on.
                result.MenuNoteList = PresetNotesService.ListByParentId(item.NoteGroupCode).OrderBy(x => x.OrderIndex)
                    .Select(x => new MenuItemNoteDTO { Notes1 = x.Notes1, Notes2 = x.Notes2, Active = x.Active, CultureNotes = x.CultureNotes }).ToList();
            }
            return result;
        }

        /// <summary>
        /// The instruction links of the item, each filled from the menu item it names; with
        /// distinctCode only the first link of each code is kept.
        /// </summary>
        public IEnumerable<InstructionLinkDTO> ListMenuInstructionLinks(string itemCode, bool distinctCode)
        {
            // Materialised because the links are enumerated twice, once for the code list and once
            // in the loop.
            var links = InstructionLinkService.ListByParentId(itemCode).ToList();
            // A single batch query fetches the items for all codes instead of one query per link.
            var menuItems = MenuItemService.ListByItemCodes(links.Select(x => x.Code)).ToList();
            var result = new List<InstructionLinkDTO>();
            foreach (var link in links)
            {
                // With distinctCode the first link for a code wins, in service order; later links
                // with the same code are skipped even when their condition or default price
                // differs.
                if (distinctCode && result.Any(x => x.Code == link.Code))
                {
                    continue;
                }
                var dto = link.Mapper<InstructionLink, InstructionLinkDTO>();
                // The stored int is cast straight to ItemConditionEnum without any range check.
                dto.Condition = (ItemConditionEnum)link.Condition;
                var menuItem = menuItems.FirstOrDefault(x => x.ItemCode == link.Code);
                // A link whose item no longer exists keeps only the fields copied from the link
                // itself, with no descriptions or prices.
                if (menuItem != null)
                {
                    // The assembler supplies the picture URL and built price list; the other
                    // fields are copied from the entity directly.
                    var itemDTO = MenuItemAssemler.MapperMenuItem(menuItem);
                    dto.Description1 = menuItem.Description1;
                    dto.Description2 = menuItem.Description2;
                    dto.CultureDescription = menuItem.CultureDescription;
                    dto.TaxRate = menuItem.TaxRate;
                    dto.SoldOut = menuItem.SoldOut;
                    dto.Active = menuItem.Active;
                    dto.AllowDiscount = menuItem.AllowDiscount;
                    dto.CanBeRedeemItem = menuItem.CanBeRedeemItem;
                    dto.PromotionItem = menuItem.PromotionItem;
                    dto.OtherChargeItem = menuItem.OtherChargeItem;
                    dto.BorderColor = menuItem.BorderColor;
                    dto.BgColor = menuItem.BgColor;
                    dto.ItemFontColor = menuItem.ItemFontColor;
                    dto.PictureUrl = itemDTO.PictureUrl;
                    dto.PriceList = itemDTO.PriceList;
                    // The price of the link's DefaultPriceKind is the default, falling back to the
                    // first price. For example, with kinds [1,2] and DefaultPriceKind 3, kind 1 is
                    // used.
                    dto.DefaultPrice = itemDTO.PriceList.FirstOrDefault(x => x.PriceKind == link.DefaultPriceKind) ?? itemDTO.PriceList.FirstOrDefault();
                }
                result.Add(dto);
            }
            return result;
        }

        public SubmenuLinkHeadDTO GetSubmenuLinks(string itemCode)
        {
            // When the item has no head row, a bare DTO holding only the code is returned so the
            // caller still gets the detail list.
            var result = SubmenuLinkHeadService.GetById(itemCode).Mapper<SubmenuLinkHead, SubmenuLinkHeadDTO>()
                ?? new SubmenuLinkHeadDTO { ItemCode = itemCode };
            // Details keep service order here; BuildRelation sorts them by OrderIndex.
            var details = SubmenuLinkDetailService.ListByParentId(itemCode).ToList();
            var menuItems = MenuItemService.ListByItemCodes(details.Select(x => x.SubMenuCode)).ToList();
            result.Items = details.Select(x =>
            {
                var dto = x.Mapper<SubmenuLinkDetail, SubmenuLinkDetailDTO>();
                var menuItem = menuItems.FirstOrDefault(m => m.ItemCode == x.SubMenuCode);
                // A detail whose sub-menu item is missing keeps null descriptions instead of being
                // dropped.
                dto.Description1 = menuItem?.Description1;
                dto.CultureDescription = menuItem?.CultureDescription;
                return dto;
            }).ToList();
            // The border colour comes from the item itself and is null when the item is missing.
            result.BorderColor = MenuItemService.GetById(itemCode)?.BorderColor;
            return result;
        }

        /// <summary>
        /// The sub-categories linked under the item (links whose own head is a sub-category), each
        /// with the items linked under it.
        /// </summary>
        public MenuItemHierarchyDTO GetSubmenuLinkHierarchy(string itemCode)
        {
            var result = new MenuItemHierarchyDTO { ItemCode = itemCode };
            // The relation tree is built once and only its top-level sub-categories are copied, so
            // directly linked items are not part of this result.
            var relation = GetSubmenuLinkRelation(itemCode);
            foreach (var category in relation.SubItemList)
            {
                result.SubItemList.Add(new SubmenuLinkCategoryDTO
                {
                    Code = category.Code,
                    Category = category.Category,
                    CultureCategory = category.CultureCategory,
                    OrderIndex = category.OrderIndex,
                    MenuItemList = category.SubMenuList.Cast<MenuItemDTO>().ToList()
                });
            }
            return result;
        }

        /// <summary>
        /// The choice rules of the item's sub-menu: its sub-categories with their items and choice
        /// limits, and its directly linked items with theirs, nested as deep as the links go.
        /// </summary>
        public MenuItemHierarchyRelateDTO GetSubmenuLinkRelation(string itemCode)
        {
            // Without a head row both choice limits are 0.
            var head = SubmenuLinkHeadService.GetById(itemCode);
            var result = new MenuItemHierarchyRelateDTO
            {
                ItemCode = itemCode,
                NumberOfChoice = head?.NumberOfChoice ?? 0,
                MinNumberOfChoice = head?.MinNumberOfChoice ?? 0
            };
            // Putting the item's own code in the path from the start means a link from the item to
            // itself is dropped.
            var lists = BuildRelation(itemCode, new HashSet<string> { itemCode });
            result.SubItemList = lists.Item1;
            result.SubMenuList = lists.Item2;
            return result;
        }

        private Tuple<IList<SubmenuLinkCategoryRelateDTO>, IList<SubmenuLinkDetailRelateDTO>> BuildRelation(string itemCode, HashSet<string> path)
        {
            IList<SubmenuLinkCategoryRelateDTO> categories = new List<SubmenuLinkCategoryRelateDTO>();
            IList<SubmenuLinkDetailRelateDTO> items = new List<SubmenuLinkDetailRelateDTO>();
            // Details are sorted by OrderIndex so that both returned lists come out in display
            // order.
            var details = SubmenuLinkDetailService.ListByParentId(itemCode).OrderBy(x => x.OrderIndex).ToList();
            var menuItems = MenuItemService.ListByItemCodes(details.Select(x => x.SubMenuCode)).ToList();
            // Heads of all linked codes are fetched in one call; a linked item that has a head has
            // its own sub-menu, and the recursion follows it.
            var heads = SubmenuLinkHeadService.ListByIds(details.Select(x => (object)x.SubMenuCode)).ToList();
            foreach (var detail in details)
            {
                var menuItem = menuItems.FirstOrDefault(x => x.ItemCode == detail.SubMenuCode);
                // A link back to an item already on the path would never end, so it is dropped.
                if (menuItem == null || path.Contains(menuItem.ItemCode))
                {
                    continue;
                }
                var head = heads.FirstOrDefault(x => x.ItemCode == detail.SubMenuCode);
                // Each branch gets its own copy of the path, so only repeats on the current chain
                // are cut. A→B→C and A→D→C both keep C, while A→B→A drops the second A.
                var subPath = new HashSet<string>(path) { menuItem.ItemCode };
                // Recursion happens only when the linked item has a head row; an item without one
                // is a leaf and gets null sub-lists.
                var sub = head == null ? null : BuildRelation(menuItem.ItemCode, subPath);
                // A head flagged SubCategory makes the linked item a category heading instead of a
                // choosable item.
                if (head != null && head.SubCategory)
                {
                    categories.Add(new SubmenuLinkCategoryRelateDTO
                    {
                        Code = menuItem.ItemCode,
                        Category = menuItem.Description1,
                        CultureCategory = menuItem.CultureDescription,
                        OrderIndex = detail.OrderIndex,
                        NumberOfChoice = head.NumberOfChoice,
                        MinNumberOfChoice = head.MinNumberOfChoice,
                        SubMenuList = sub.Item2
                    });
                    continue;
                }
                var dto = SubmenuLinkDetailRelateDTO.Map(menuItem);
                dto.PriceList = MenuItemAssemler.MapperMenuItem(menuItem).PriceList;
                dto.ChoiceItem = detail.ChoiceItem;
                dto.MaximunCharge = detail.MaximunCharge;
                dto.IsDefault = detail.IsDefault;
                dto.OrderIndex = detail.OrderIndex;
                // Same default price rule as the instruction links: the detail's DefaultPriceKind,
                // else the first price, else null.
                dto.DefaultPrice = dto.PriceList.FirstOrDefault(x => x.PriceKind == detail.DefaultPriceKind) ?? dto.PriceList.FirstOrDefault();
                // The limits here belong to the linked item's own sub-menu; they are 0 when it has
                // no head.
                dto.NumberOfChoice = head?.NumberOfChoice ?? 0;
                dto.MinNumberOfChoice = head?.MinNumberOfChoice ?? 0;
                dto.SubItemList = sub?.Item1;
                dto.SubMenuList = sub?.Item2;
                items.Add(dto);
            }
            return Tuple.Create(categories, items);
        }

        private IEnumerable<MenuCategory> ListGroupCategories(string groupCode, int orderType)
        {
            // Enumeration is deferred, so the filter and the group stamp run each time a caller
            // enumerates the result.
            return MenuCategoryService.ListByGroupCode(groupCode)
                .Where(x => x.Enable && ShowOn(x, orderType))
                .Select(x => { x.MenuGroupCode = groupCode; return x; });
        }

        private static bool ShowOn(MenuCategory category, int orderType)
        {
            // The int is cast without checking, so 0 and any value not listed below fall through
            // to the default and show every category.
            switch ((OrderTypeEnum)orderType)
            {
                case OrderTypeEnum.TableServiceDineIn: return category.ShowOnDineInMenu;
                case OrderTypeEnum.PhoneOrderTakeaway: return category.ShowOnTakeawayMenu;
                case OrderTypeEnum.PhoneOrderDelivery: return category.ShowOnDeliveryMenu;
                case OrderTypeEnum.PhoneOrderPickUp: return category.ShowOnPickupMenu;
                case OrderTypeEnum.QuickSaleTakeaway: return category.ShowOnQuickSaleMenu;
                default: return true;
            }
        }

        /// <summary>
        /// Codes of the groups open at currentTime ("HH:mm", now when blank): those with a time
        /// window containing it and those without any window.
        /// </summary>
        private HashSet<string> OpenGroupCodes(string currentTime)
        {
            // A blank time means now, written as "HH:mm" in local time, which is the form
            // listValidGroupByTime is given.
            if (string.IsNullOrWhiteSpace(currentTime))
            {
                currentTime = DateUtils.LocalTime.ToString("HH:mm");
            }
            // Codes of every group that has at least one window; a group in this set is open only
            // when one of its windows matches.
            var timedGroups = MenuGroupTimesService.ListAll(true).Select(x => x.MenuGroupCode);
            // Groups whose windows contain currentTime; the matching itself is done by the times
            // service.
            var open = new HashSet<string>(MenuGroupTimesService.listValidGroupByTime(currentTime).Select(x => x.MenuGroupCode));
            // Groups with no windows at all are added, so they are always open. For example, group
            // X with no window rows is open at any time.
            open.UnionWith(MenuGroupService.ListAll(true).Select(x => x.Code).Except(timedGroups));
            return open;
        }

        private IEnumerable<MenuGroupDTO> MapGroups(IEnumerable<MenuGroup> groups)
        {
            // Times are read once and filtered per group in memory, so there is no query for each
            // group.
            var times = MenuGroupTimesService.ListAll(true).ToList();
            // Passing null makes TimeActive reflect the current local time, whatever time a caller
            // may be using for items.
            var open = OpenGroupCodes(null);
            return groups.Select(x => new MenuGroupDTO
            {
                Code = x.Code,
                Description = x.Description,
                CultureDescription = x.Description,
                TimeActive = open.Contains(x.Code),
                MenuGroupTimeList = TimeList(times, x.Code)
            }).ToList();
        }

        private IEnumerable<MenuCategoryDTO> MapCategories(IEnumerable<MenuCategory> categories)
        {
            // Every window is loaded once for the whole batch; TimeList then picks each category's
            // rows by MenuGroupCode.
            var times = MenuGroupTimesService.ListAll(true).ToList();
            return categories.Select(x =>
            {
                var dto = x.Mapper<MenuCategory, MenuCategoryDTO>();
                dto.MenuGroupTimeList = TimeList(times, x.MenuGroupCode);
                return dto;
            }).ToList();
        }

        private static List<MenuGroupTimeSampleDTO> TimeList(IEnumerable<MenuGroupTimes> times, string groupCode)
        {
            // A group with no windows gets an empty list, not null.
            return times.Where(t => t.MenuGroupCode == groupCode)
                .Select(t => new MenuGroupTimeSampleDTO { TimeName = t.TimeName, StartTime = t.StartTime, EndTime = t.EndTime }).ToList();
        }

        private IEnumerable<MenuCategoryItemDTO> MapCategoryItems(IEnumerable<MenuCategory> categories)
        {
            return categories.Select(x =>
            {
                var dto = MenuCategoryItemDTO.Map(x);
                // Items are fetched with a separate query for each category, and the active-only
                // rule of ListCategoryCodeMenuItems applies.
                dto.MenuItems = ListCategoryCodeMenuItems(x.Category);
                return dto;
            }).ToList();
        }

        /// <summary>
        /// Maps the items and marks which have instruction links, sub-menu items or sub-categories,
        /// so a terminal knows whether to open the item's choice page.
        /// </summary>
        private List<MenuItemDTO> MapItems(IEnumerable<MenuItem> items)
        {
            var result = items.Select(MenuItemAssemler.MapperMenuItem).ToList();
            var codes = result.Select(x => x.ItemCode).ToList();
            // With no items, the early return skips every link query.
            if (codes.Count == 0)
            {
                return result;
            }
            // The cache is set up before ShouldUseIndex is asked, and that answer picks where the
            // instruction flag comes from.
            MenuItemInstructionLinkIndexCache.EnsureInitialized();
            var useIndex = MenuItemInstructionLinkIndexCache.ShouldUseIndex();
            // Without the index, one query for all codes gives the set of items that have
            // instruction links; with it, the set is never built.
            var linked = useIndex ? null
                : new HashSet<string>(InstructionLinkService.ListMenuInstructionLinks(codes).Select(x => x.ItemCode));
            // One batch of heads covers every item; the per-item search below is a linear scan
            // over this list.
            var heads = SubmenuLinkHeadService.ListByIds(codes.Cast<object>()).ToList();
            foreach (var dto in result)
            {
                dto.LinkInstruction = useIndex ? MenuItemInstructionLinkIndexCache.HasInstructionLink(dto.ItemCode) : linked.Contains(dto.ItemCode);
                var head = heads.FirstOrDefault(x => x.ItemCode == dto.ItemCode);
                // The two flags exclude each other: a head gives exactly one of them according to
                // SubCategory, and no head leaves both false.
                dto.LinkSubCategory = head != null && head.SubCategory;
                dto.LinkSubMenuItem = head != null && !head.SubCategory;
            }
            return result;
        }
    }
}
