/*
 * Holds one menu category row: four language names, two sets of button and font styling, per-menu
 * visibility flags, choice-quantity limits, online and QR-code display data, account codes and
 * version fields. Two read-only properties turn the language fields into display text for the
 * current request through CultureText.Pick. OnlineNameCategory falls back on CultureCategory when
 * no online name applies.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 菜单类别（表 Category），主键 Code。Category..Category3 是四种语言的类别名称，
    /// categorymenuitem 按名称 Category 关联商品。
    /// </summary>
    [TableName("Category")]
    public class MenuCategory : AbstractBaseEntity
    {
        /// <summary>
        /// 类别编码
        /// </summary>
        [IdField]
        public string Code { get; set; }

        /// <summary>
        /// 类别名称（第一语言），也是 categorymenuitem 的关联键
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// Suffixes are offset from language numbers. CultureCategory passes Category, Category1,
        /// Category2, Category3 to Pick, so Category1 serves language2 and Category3 serves
        /// language4.
        /// </summary>
        public string Category1 { get; set; }
        public string Category2 { get; set; }
        public string Category3 { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        [OrderByField]
        public int OrderIndex { get; set; }

        /// <summary>
        /// 按钮样式
        /// </summary>
        public int ButtonColor { get; set; }
        public int FontColor { get; set; }
        public string FontName { get; set; }
        public int FontSize { get; set; }
        public bool FontBold { get; set; }
        public bool FontItalic { get; set; }
        public bool FontUnderline { get; set; }
        public bool FontStrikeout { get; set; }
        /// <summary>
        /// ButtonColor1 through FontStrikeout1 mirror the unsuffixed style fields above one to one;
        /// BorderColor has no second copy.
        /// </summary>
        public int ButtonColor1 { get; set; }
        public string FontName1 { get; set; }
        public int FontColor1 { get; set; }
        public int FontSize1 { get; set; }
        public bool FontBold1 { get; set; }
        public bool FontItalic1 { get; set; }
        public bool FontUnderline1 { get; set; }
        public bool FontStrikeout1 { get; set; }
        public string BorderColor { get; set; }

        /// <summary>
        /// 显示在哪些菜单
        /// </summary>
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

        /// <summary>
        /// 课程编码
        /// </summary>
        public string CourseCode { get; set; }

        /// <summary>
        /// 菜单分组编码；ListAllWithGroupCode 从 MenuGroupLinkCategory 带出
        /// </summary>
        public string MenuGroupCode { get; set; }

        /// <summary>
        /// 必选数量范围，MaximumChoiceQty 大于 0 时为必选类别
        /// </summary>
        public int MinimumChoiceQty { get; set; }
        public int MaximumChoiceQty { get; set; }

        /// <summary>
        /// 线上点餐与扫码点餐
        /// </summary>
        public bool OnlineStatus { get; set; }
        public bool QRCodeStatus { get; set; }
        public string OnlineDisplayName1 { get; set; }
        public string OnlineDisplayName2 { get; set; }

        /// <summary>
        /// 会计科目
        /// </summary>
        public string XeroAccountCode { get; set; }
        public string XeroAccountId { get; set; }

        /// <summary>
        /// 处理方式
        /// </summary>
        public int DealMethod { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 菜单版本
        /// </summary>
        public string MenuVersion { get; set; }

        /// <summary>
        /// 当前请求语言的类别名称，空时回退到 Category
        /// </summary>
        public string CultureCategory
        {
            // Recomputed on every get from RequestThread.CurrentLangIndex, so the same instance
            // can give different names on different requests. Under language3 with Category2
            // blank, it returns Category.
            get { return CultureText.Pick(Category, Category1, Category2, Category3); }
        }

        /// <summary>
        /// 线上显示名称：第一语言取 OnlineDisplayName1，其他语言取 OnlineDisplayName2，
        /// 为空时用 CultureCategory
        /// </summary>
        public string OnlineNameCategory
        {
            get
            {
                // OnlineDisplayName2 is passed three times so that languages 2, 3 and 4 share it.
                // When it is blank, Pick still returns OnlineDisplayName1 under those languages.
                var name = CultureText.Pick(OnlineDisplayName1, OnlineDisplayName2, OnlineDisplayName2, OnlineDisplayName2);
                // CultureCategory is reached only when OnlineDisplayName1 is blank too. For
                // example, under language2 with OnlineDisplayName1 "Mains" and OnlineDisplayName2
                // "", the result is "Mains". With both blank, it is CultureCategory, which here
                // means Category1, or Category when Category1 is blank.
                return string.IsNullOrWhiteSpace(name) ? CultureCategory : name;
            }
        }
    }
}
