/*
 * Holds one menu item as the admin pages and the import sheet move it, as plain properties plus
 * three derived strings. MapList copies MenuItem entities into DTOs. After a caller fills
 * CategoryList, SetCategoryNameByList turns it into Category, and setMenuItemCategorySort turns
 * the item's CategoryMenuItem links into MenuItemCategorySort. ItemTagCodes reads from ItemTagList
 * until a value is set directly. The multi-valued strings use ';' between entries and ',' inside
 * an entry, except ItemTagCodes, which uses ',' between codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// A menu item as the setup pages and the import sheet edit it. Besides the item's own fields
    /// it carries its categories, ingredients and tags. In the import sheet Category lists the
    /// category names as "Drinks;Hot" and MenuItemCategorySort the item's order in each as
    /// "Drinks,3;Hot,1".
    /// </summary>
    public class MenuItemDTO
    {
        /// <summary>
        /// Items are referred to by this code elsewhere, as the ItemCode of instruction links and
        /// groups.
        /// </summary>
        public string ItemCode { get; set; }
        public string BarCode { get; set; }
        public string BarCode1 { get; set; }
        public string BarCode2 { get; set; }
        public string BarCode3 { get; set; }
        public int ButtonColor { get; set; }
        public int FontColor { get; set; }
        /// <summary>
        /// InstructionItemDTO sets this in its constructor, so every instruction starts flagged;
        /// all other fields are shared with ordinary items.
        /// </summary>
        public bool Instruction { get; set; }
        public bool Multiple { get; set; }
        /// <summary>
        /// Price through Price3 are four slots, numbered from no suffix to 3; SubDescription,
        /// PackagePrice, PrinterPort, WeekendPrice and Cost use the same numbering, while
        /// HappyHourPrice, OnlinePrice, KitchenScreen and RequiredPoints run from 1 to 4.
        /// </summary>
        public decimal Price { get; set; }
        public decimal Price1 { get; set; }
        public decimal Price2 { get; set; }
        public decimal Price3 { get; set; }
        public string SubDescription { get; set; }
        public string SubDescription1 { get; set; }
        public string SubDescription2 { get; set; }
        public string SubDescription3 { get; set; }
        public decimal PackagePrice { get; set; }
        public decimal PackagePrice1 { get; set; }
        public decimal PackagePrice2 { get; set; }
        public decimal PackagePrice3 { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }
        public string Description4 { get; set; }
        public decimal TaxRate { get; set; }
        /// <summary>
        /// Semicolon-joined category names; SetCategoryNameByList overwrites it from CategoryList,
        /// replacing it with null when that list is null.
        /// </summary>
        public string Category { get; set; }
        public bool Active { get; set; }
        public int PrinterPort { get; set; }
        public int PrinterPort1 { get; set; }
        public int PrinterPort2 { get; set; }
        public int PrinterPort3 { get; set; }
        public string ItemDescription1 { get; set; }
        public string ItemDescription2 { get; set; }
        public string ItemDescription3 { get; set; }
        public string ItemDescription4 { get; set; }
        public string FontName { get; set; }
        public int FontSize { get; set; }
        public bool FontBold { get; set; }
        public bool FontItalic { get; set; }
        public bool FontUnderline { get; set; }
        public bool FontStrikeout { get; set; }
        public bool AllowDiscount { get; set; }
        public int JobListColor { get; set; }
        public bool OpenPrice { get; set; }
        public decimal HappyHourPrice1 { get; set; }
        public decimal HappyHourPrice2 { get; set; }
        public decimal HappyHourPrice3 { get; set; }
        public decimal HappyHourPrice4 { get; set; }
        public decimal DefaultQty { get; set; }
        public bool SubDescriptionSwap { get; set; }
        public int MainPosition { get; set; }
        public int POSPosition { get; set; }
        public int KitchenScreenFontColor { get; set; }
        public string ItemGroup { get; set; }
        public string NoteGroupCode { get; set; }
        public bool OnlyShowOnSubMenu { get; set; }
        public int ButtonColor1 { get; set; }
        public string FontName1 { get; set; }
        public int FontColor1 { get; set; }
        public int FontSize1 { get; set; }
        public bool FontBold1 { get; set; }
        public bool FontItalic1 { get; set; }
        public bool FontUnderline1 { get; set; }
        public bool FontStrikeout1 { get; set; }
        public int PhoneOrderPosition { get; set; }
        public bool AutoPopSpellInstructionKeyboard { get; set; }
        public int KitchenScreen1 { get; set; }
        public int KitchenScreen2 { get; set; }
        public int KitchenScreen3 { get; set; }
        public int KitchenScreen4 { get; set; }
        public bool Scalable { get; set; }
        public decimal WeekendPrice { get; set; }
        public decimal WeekendPrice1 { get; set; }
        public decimal WeekendPrice2 { get; set; }
        public decimal WeekendPrice3 { get; set; }
        /// <summary>
        /// Each picture is kept as a pair of a path and a cloud address, here and for the online
        /// picture and the four price pictures.
        /// </summary>
        public string PicturePath { get; set; }
        public string PictureCloudAddr { get; set; }
        public bool TimeChargeItem { get; set; }
        public bool SoldOut { get; set; }
        public bool PromotionItem { get; set; }
        public bool CanBeRedeemItem { get; set; }
        public decimal TareWeight { get; set; }
        public decimal Cost { get; set; }
        public decimal Cost1 { get; set; }
        public decimal Cost2 { get; set; }
        public decimal Cost3 { get; set; }
        public bool QuantityFollowByPeopleCount { get; set; }
        public decimal RedeemPoints { get; set; }
        public bool OnlineOrderItem { get; set; }
        public bool OtherChargeItem { get; set; }
        public bool WeightDivideMeasureAsQty { get; set; }
        public decimal MeasureWeight { get; set; }
        public string BorderColor { get; set; }
        public bool SubCategory { get; set; }
        public decimal MaximumQty { get; set; }
        public bool TimeConsumingItem { get; set; }
        public bool OnlineStatus { get; set; }
        public bool QRCodeStatus { get; set; }
        public decimal OnlinePrice1 { get; set; }
        public decimal OnlinePrice2 { get; set; }
        public decimal OnlinePrice3 { get; set; }
        public decimal OnlinePrice4 { get; set; }
        public string OnlinePicturePath { get; set; }
        public string OnlinePictureCloudAddr { get; set; }
        public string OnlineDisplayName1 { get; set; }
        public string OnlineDisplayName2 { get; set; }
        /// <summary>
        /// Nullable, so an item can carry no sold-out time; nothing in this class sets it when
        /// SoldOut changes.
        /// </summary>
        public DateTime? SoldOutUpdateTime { get; set; }
        public bool StockControl { get; set; }
        public decimal StockQty { get; set; }
        public bool AllowGift { get; set; }
        public bool DoNotAutoEnterSubmenuPage { get; set; }
        public bool SoldOutSyncFlag { get; set; }
        public bool Recommended { get; set; }
        public string PricePicture1 { get; set; }
        public string PricePictureCloudAddr1 { get; set; }
        public string PricePicture2 { get; set; }
        public string PricePictureCloudAddr2 { get; set; }
        public string PricePicture3 { get; set; }
        public string PricePictureCloudAddr3 { get; set; }
        public string PricePicture4 { get; set; }
        public string PricePictureCloudAddr4 { get; set; }
        public string BgColor { get; set; }
        public string ItemFontColor { get; set; }
        public string XeroAccountCode { get; set; }
        public string XeroAccountId { get; set; }
        public bool EnableRewardPoints { get; set; }
        public decimal PointsRedemptionMultiplier { get; set; }
        public decimal RequiredPoints1 { get; set; }
        public decimal RequiredPoints2 { get; set; }
        public decimal RequiredPoints3 { get; set; }
        public decimal RequiredPoints4 { get; set; }
        /// <summary>
        /// A single category code and position, kept apart from the many categories in
        /// CategoryList.
        /// </summary>
        public string CategoryCode { get; set; }
        public string CourseCode { get; set; }
        public int OrderIndex { get; set; }

        public string CultureDescription { get; set; }
        public string CultureItemDescription { get; set; }
        public string CultureCategory { get; set; }

        public string Ingredients { get; set; }

        /// <summary>
        /// The categories the item belongs to; SetCategoryNameByList reads the Category of each
        /// entry in list order.
        /// </summary>
        public IList<CategorySimpleDTO> CategoryList { get; set; }

        /// <summary>
        /// Written by setMenuItemCategorySort as "category,order" pairs joined with ';'.
        /// </summary>
        public string MenuItemCategorySort { get; set; }

        public IList<ItemTagDTO> ItemTagList { get; set; }

        /// <summary>
        /// Null means unset, which makes ItemTagCodes fall back to ItemTagList; an empty string
        /// counts as set and hides the list, and setting null again restores the fallback.
        /// </summary>
        private string itemTagCodes;

        /// <summary>
        /// Tag codes in order, e.g. "T1,T2". When not set, the codes of ItemTagList, so an item
        /// read and saved again keeps its tags.
        /// </summary>
        public string ItemTagCodes
        {
            // The fallback is rebuilt on each read, so changes to ItemTagList show until a value
            // is assigned: tags T1 and T2 with nothing assigned give "T1,T2", and with both null
            // the result is null.
            get { return itemTagCodes ?? (ItemTagList == null ? null : string.Join(",", ItemTagList.Select(x => x.Code))); }
            set { itemTagCodes = value; }
        }

        /// <summary>
        /// The derived strings are not built here: SetCategoryNameByList and
        /// setMenuItemCategorySort must be called afterwards for Category and MenuItemCategorySort
        /// to reflect the lists.
        /// </summary>
        public static IList<MenuItemDTO> MapList(IEnumerable<MenuItem> entities)
        {
            return entities.MapperList<MenuItem, MenuItemDTO>();
        }

        /// <summary>
        /// Category becomes the names of CategoryList, e.g. "Drinks;Hot".
        /// </summary>
        public void SetCategoryNameByList()
        {
            // Example: CategoryList Drinks then Hot gives "Drinks;Hot"; an empty list gives an
            // empty string, and a null list sets Category to null, so call this only after
            // CategoryList is filled.
            Category = CategoryList == null ? null : string.Join(";", CategoryList.Select(x => x.Category));
        }

        /// <summary>
        /// MenuItemCategorySort becomes "category,order" for each of the item's category links.
        /// </summary>
        public void setMenuItemCategorySort(IEnumerable<CategoryMenuItem> categoryMenuItems)
        {
            // Links are joined in the order given, e.g. (Drinks, 3) and (Hot, 1) give
            // "Drinks,3;Hot,1"; no links give an empty string, and a null argument makes Select
            // throw ArgumentNullException.
            MenuItemCategorySort = string.Join(";", categoryMenuItems.Select(x => x.Category + "," + x.OrderIndex));
        }
    }
}
