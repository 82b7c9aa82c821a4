/*
 * Converts menu category entities into flat DTOs for the caller by copying display flags, choice
 * limits, ordering and names field by field. Map handles one entity and MapList applies Map to a
 * sequence. The extra fields OnlineDisplayName1, OnlineDisplayName2, MenuItems and secondSortIndex
 * are never set by either method, so they keep their defaults (null or 0) until a caller fills
 * them after mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class MenuCategoryItemDTO
    {
        public string Code { get; set; }
        public string MenuGroupCode { get; set; }
        public string Category { get; set; }
        [Obsolete("暂保留支持前端")]
        public string Category1 { get; set; }
        public string CultureCategory { get; set; }
        public bool ShowOnDineInMenu { get; set; }
        public bool ShowOnTakeawayMenu { get; set; }
        public bool ShowOnQuickSaleMenu { get; set; }
        public bool ShowOnDeliveryMenu { get; set; }
        public bool ShowOnPickupMenu { get; set; }
        public int MinimumChoiceQty { get; set; }
        public int MaximumChoiceQty { get; set; }
        public int OrderIndex { get; set; }
        public string BorderColor { get; set; }
        public string OnlineDisplayName1 { get; set; }
        public string OnlineDisplayName2 { get; set; }
        public IEnumerable<MenuItemDTO> MenuItems { get; set; }
        public int secondSortIndex { get; set; }

        public string OnlineNameCategory { get; set; }

        /// <summary>
        /// Copies each matching property straight from the entity with no conversion or defaults,
        /// so a null string stays null. A null entity throws NullReferenceException at the first
        /// member access. The display names, MenuItems and secondSortIndex are left unset.
        /// </summary>
        public static MenuCategoryItemDTO Map(MenuCategory entity)
        {
            return new MenuCategoryItemDTO
            {
                Code = entity.Code,
                MenuGroupCode = entity.MenuGroupCode,
                Category = entity.Category,
                Category1 = entity.Category1,
                CultureCategory = entity.CultureCategory,
                ShowOnDineInMenu = entity.ShowOnDineInMenu,
                ShowOnTakeawayMenu = entity.ShowOnTakeawayMenu,
                ShowOnQuickSaleMenu = entity.ShowOnQuickSaleMenu,
                ShowOnDeliveryMenu = entity.ShowOnDeliveryMenu,
                ShowOnPickupMenu = entity.ShowOnPickupMenu,
                MinimumChoiceQty = entity.MinimumChoiceQty,
                MaximumChoiceQty = entity.MaximumChoiceQty,
                OrderIndex = entity.OrderIndex,
                BorderColor = entity.BorderColor,
                OnlineNameCategory = entity.OnlineNameCategory,
            };
        }

        /// <summary>
        /// Maps in the input order and materializes the result with ToList, so the list is detached
        /// from the source sequence. An empty input gives an empty list. A null sequence throws in
        /// Select.
        /// </summary>
        public static List<MenuCategoryItemDTO> MapList(IEnumerable<MenuCategory> entities)
        {
            return entities.Select(entity => MenuCategoryItemDTO.Map(entity)).ToList();
        }
    }
}
