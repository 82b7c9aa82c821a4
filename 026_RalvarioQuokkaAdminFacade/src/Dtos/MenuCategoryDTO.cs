using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// A menu category with the groups it belongs to. In the import sheet MenuGroupCode lists the
    /// group codes as "G1;G2" and CategoryGroupSort gives each group's order as "G1,2;G2,1".
    /// </summary>
    public class MenuCategoryDTO
    {
        /// <summary>
        /// Menu groups (code and description) the desk shows group names from; shared by all rows.
        /// </summary>
        public static List<ComboBoxData> MenuGroupComboBoxDataList { get; set; }

        public string Code { get; set; }
        public string Category { get; set; }
        public string Category1 { get; set; }
        public string Category2 { get; set; }
        public string Category3 { get; set; }
        public string CultureCategory { get; set; }
        public int OrderIndex { get; set; }
        public int ButtonColor { get; set; }
        public int FontColor { get; set; }
        public string FontName { get; set; }
        public int FontSize { get; set; }
        public bool FontBold { get; set; }
        public bool FontItalic { get; set; }
        public bool FontUnderline { get; set; }
        public bool FontStrikeout { get; set; }
        public int ButtonColor1 { get; set; }
        public string FontName1 { get; set; }
        public int FontColor1 { get; set; }
        public int FontSize1 { get; set; }
        public bool FontBold1 { get; set; }
        public bool FontItalic1 { get; set; }
        public bool FontUnderline1 { get; set; }
        public bool FontStrikeout1 { get; set; }
        public string BorderColor { get; set; }
        public bool ShowOnMainMenu { get; set; }
        public bool ShowOnPOSMenu { get; set; }
        public bool ShowOnPhoneOrderMenu { get; set; }
        public bool ShowOnSelfOrderMenu { get; set; }
        public bool OnlineOrderCategory { get; set; }
        public bool ShowOnDineInMenu { get; set; }
        public bool ShowOnTakeawayMenu { get; set; }
        public bool ShowOnQuickSaleMenu { get; set; }
        public bool ShowOnDeliveryMenu { get; set; }
        public bool ShowOnPickupMenu { get; set; }
        public bool Enable { get; set; }
        public string Notes { get; set; }
        public string CourseCode { get; set; }
        public string MenuGroupCode { get; set; }
        public int MinimumChoiceQty { get; set; }
        public int MaximumChoiceQty { get; set; }
        public bool OnlineStatus { get; set; }
        public bool QRCodeStatus { get; set; }
        public string OnlineDisplayName1 { get; set; }
        public string OnlineDisplayName2 { get; set; }
        public string XeroAccountCode { get; set; }
        public string XeroAccountId { get; set; }

        public string CategoryGroupSort { get; set; }

        public IList<MenuGroupDTO> MenuGroupList { get; set; }

        /// <summary>
        /// Descriptions of the groups in MenuGroupCode, from MenuGroupComboBoxDataList; a code not
        /// in that list is shown as it is.
        /// </summary>
        public string MenuGroupDesc
        {
            get
            {
                if (string.IsNullOrEmpty(MenuGroupCode))
                    return "";
                return string.Join(";", MenuGroupCode.Split(';').Select(code =>
                    MenuGroupComboBoxDataList?.FirstOrDefault(x => x.Value == code)?.Text ?? code));
            }
        }

        public static MenuCategoryDTO Map(MenuCategory entity)
        {
            return entity.Mapper<MenuCategory, MenuCategoryDTO>();
        }

        /// <summary>
        /// MenuGroupCode becomes the codes of MenuGroupList, e.g. "G1;G2".
        /// </summary>
        public void SetGroupCodeByList()
        {
            MenuGroupCode = MenuGroupList == null ? null : string.Join(";", MenuGroupList.Select(x => x.Code));
        }

        /// <summary>
        /// CategoryGroupSort becomes "group,order" for each link, e.g. "G1,2;G2,1".
        /// </summary>
        public void SetCategorGroupSort(IEnumerable<MenuGroupLinkCategory> links)
        {
            CategoryGroupSort = string.Join(";", links.Select(x => x.MenuGroupCode + "," + x.OrderIndex));
        }
    }
}
