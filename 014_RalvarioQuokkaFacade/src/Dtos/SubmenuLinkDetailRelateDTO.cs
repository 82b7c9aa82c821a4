/*
 * Extends MenuItemDTO with submenu choice settings and nested child lists, and builds instances
 * from MenuItem entities. Map copies only the entity fields it lists into a new object. The choice
 * settings (ChoiceItem, MaximunCharge, NumberOfChoice, MinNumberOfChoice) and both child lists
 * keep their defaults (false, 0, null), so callers fill them after mapping. MapList applies Map to
 * each entity in order.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class SubmenuLinkDetailRelateDTO : MenuItemDTO
    {
        /// <summary>
        /// 幼儿套餐，true：可以选择 false：不能选择
        /// </summary>

        public bool ChoiceItem { get; set; }

        /// <summary>
        /// 是否是幼儿套餐的最大收费项目 true:是 false:不是
        /// </summary>

        public bool MaximunCharge { get; set; }

        /// <summary>
        /// 选中的数量
        /// </summary>

        public int NumberOfChoice { get; set; }

        /// <summary>
        /// 强制选择最小数量
        /// </summary>

        public int MinNumberOfChoice { get; set; }

        public int OrderIndex { get; set; }

        public IList<SubmenuLinkCategoryRelateDTO> SubItemList { get; set; }

        /// <summary>
        /// This list is self-referencing: a child detail can hold its own submenu details, which
        /// forms a tree of any depth.
        /// </summary>
        public IList<SubmenuLinkDetailRelateDTO> SubMenuList { get; set; }

        /// <summary>
        /// Every assignment reads from entity directly, so a null entity throws before an object is
        /// returned. Tax rate, pricing, stock and display fields are taken over exactly as the
        /// entity holds them.
        /// </summary>
        public static SubmenuLinkDetailRelateDTO Map(MenuItem entity)
        {
            return new SubmenuLinkDetailRelateDTO()
            {
                OrderIndex = entity.OrderIndex,
                ItemCode = entity.ItemCode,
                TaxRate = entity.TaxRate,
                OpenPrice = entity.OpenPrice,
                Description1 = entity.Description1,
                Description2 = entity.Description2,
                ItemDescription1 = entity.ItemDescription1,
                ItemDescription2 = entity.ItemDescription2,
                DefaultQty = entity.DefaultQty,
                OnlyShowOnSubMenu = entity.OnlyShowOnSubMenu,
                SubCategory = entity.SubCategory,
                AutoPopSpellInstructionKeyboard = entity.AutoPopSpellInstructionKeyboard,
                Scalable = entity.Scalable,
                SoldOut = entity.SoldOut,
                AllowDiscount = entity.AllowDiscount,
                PromotionItem = entity.PromotionItem,
                CanBeRedeemItem = entity.CanBeRedeemItem,
                OtherChargeItem = entity.OtherChargeItem,
                PicturePath = entity.PicturePath,
                PictureCloudAddr = entity.PictureCloudAddr,
                 NoteGroupCode = entity.NoteGroupCode,
                 Multiple = entity.Multiple,
                 Instruction = entity.Instruction,
                 BorderColor = entity.BorderColor,
                 CategoryCode = entity.CategoryCode,
                 CourseCode = entity.CourseCode,
                 CultureDescription = entity.CultureDescription,
                 CultureItemDescription = entity.CultureItemDescription,
                 MaximumQty = entity.MaximumQty,
                 TimeConsumingItem = entity.TimeConsumingItem,
                 StockControl = entity.StockControl,
                 StockQty = entity.StockQty,
                 BgColor = entity.BgColor,
                 ItemFontColor = entity.ItemFontColor
            };
        }

        /// <summary>
        /// Runs the mapping at once through ToList, so the returned list does not change if the
        /// source sequence changes later. An empty sequence gives an empty list.
        /// </summary>
        public static List<SubmenuLinkDetailRelateDTO>  MapList(IEnumerable<MenuItem> entities)
        {
            return entities.Select(entity => Map(entity)).ToList();
        }
    }
}
