/*
 * Carries one menu item row: barcodes, several four-slot price groups (regular, package,
 * happy-hour, weekend, online, cost and reward points), multilingual names and descriptions, two
 * button styles, printer and kitchen-screen slots, sale and stock flags, and online display data.
 * Besides the table fields, it holds CategoryCode, CourseCode and OrderIndex from joined queries,
 * plus CategoryNames for saving. CultureDescription and CultureItemDescription derive text for the
 * current request language through CultureText.Pick.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 菜单商品（表 MenuItem），主键 ItemCode。序号 1..4 的字段按语言或规格区分。
    /// </summary>
    [TableName("MenuItem")]
    public class MenuItem : AbstractBaseEntity
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [IdField]
        public string ItemCode { get; set; }

        /// <summary>
        /// 条码（每个规格一个）
        /// </summary>
        public string BarCode { get; set; }
        /// <summary>
        /// Slots run BarCode, BarCode1, BarCode2, BarCode3: the first slot has no suffix, and
        /// suffix n names slot n+1. Price, SubDescription, PackagePrice, PrinterPort, WeekendPrice
        /// and Cost use the same scheme.
        /// </summary>
        public string BarCode1 { get; set; }
        public string BarCode2 { get; set; }
        public string BarCode3 { get; set; }

        /// <summary>
        /// 按钮颜色与字体
        /// </summary>
        public int ButtonColor { get; set; }
        public int FontColor { get; set; }

        public bool Instruction { get; set; }
        public bool Multiple { get; set; }

        /// <summary>
        /// 规格价格
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// Price1 is the second price slot, but HappyHourPrice1, OnlinePrice1 and RequiredPoints1
        /// are the first slot of their groups. The same suffix number therefore does not name the
        /// same slot across these groups.
        /// </summary>
        public decimal Price1 { get; set; }
        public decimal Price2 { get; set; }
        public decimal Price3 { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string SubDescription { get; set; }
        public string SubDescription1 { get; set; }
        public string SubDescription2 { get; set; }
        public string SubDescription3 { get; set; }

        /// <summary>
        /// 打包价
        /// </summary>
        public decimal PackagePrice { get; set; }
        public decimal PackagePrice1 { get; set; }
        public decimal PackagePrice2 { get; set; }
        public decimal PackagePrice3 { get; set; }

        /// <summary>
        /// Descriptions are numbered 1..4 and CultureDescription reads them in that order, so
        /// Description2 serves language2. In MenuCategory, by contrast, Category1 serves language2.
        /// </summary>
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }
        public string Description4 { get; set; }

        public decimal TaxRate { get; set; }

        public string Category { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// 打印机端口
        /// </summary>
        public int PrinterPort { get; set; }
        public int PrinterPort1 { get; set; }
        public int PrinterPort2 { get; set; }
        public int PrinterPort3 { get; set; }

        /// <summary>
        /// 商品详细描述（多语言）
        /// </summary>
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

        /// <summary>
        /// 欢乐时段价格
        /// </summary>
        public decimal HappyHourPrice1 { get; set; }
        /// <summary>
        /// Happy-hour prices are numbered 1..4 with no unsuffixed slot, unlike Price to Price3
        /// above.
        /// </summary>
        public decimal HappyHourPrice2 { get; set; }
        public decimal HappyHourPrice3 { get; set; }
        public decimal HappyHourPrice4 { get; set; }

        public decimal DefaultQty { get; set; }

        public bool SubDescriptionSwap { get; set; }

        /// <summary>
        /// 菜单位置
        /// </summary>
        public int MainPosition { get; set; }
        public int POSPosition { get; set; }
        public int KitchenScreenFontColor { get; set; }

        /// <summary>
        /// 备选组名称
        /// </summary>
        public string ItemGroup { get; set; }
        public string NoteGroupCode { get; set; }

        public bool OnlyShowOnSubMenu { get; set; }

        /// <summary>
        /// 第二套按钮样式
        /// </summary>
        public int ButtonColor1 { get; set; }

        /// <summary>
        /// Together with ButtonColor1, the suffixed font fields mirror the unsuffixed ButtonColor,
        /// FontColor, FontName, FontSize and font-style flags one to one.
        /// </summary>
        public string FontName1 { get; set; }

        public int FontColor1 { get; set; }
        public int FontSize1 { get; set; }

        public bool FontBold1 { get; set; }
        public bool FontItalic1 { get; set; }
        public bool FontUnderline1 { get; set; }
        public bool FontStrikeout1 { get; set; }

        public int PhoneOrderPosition { get; set; }

        public bool AutoPopSpellInstructionKeyboard { get; set; }

        /// <summary>
        /// 厨房屏
        /// </summary>
        public int KitchenScreen1 { get; set; }
        /// <summary>
        /// Kitchen screens use the 1..4 numbering of the language fields, while PrinterPort starts
        /// with an unsuffixed slot.
        /// </summary>
        public int KitchenScreen2 { get; set; }
        public int KitchenScreen3 { get; set; }
        public int KitchenScreen4 { get; set; }

        public bool Scalable { get; set; }

        /// <summary>
        /// 周末价格
        /// </summary>
        public decimal WeekendPrice { get; set; }
        public decimal WeekendPrice1 { get; set; }
        public decimal WeekendPrice2 { get; set; }
        public decimal WeekendPrice3 { get; set; }

        /// <summary>
        /// 图片（本地路径与云端地址）
        /// </summary>
        public string PicturePath { get; set; }
        public string PictureCloudAddr { get; set; }

        public bool TimeChargeItem { get; set; }
        public bool SoldOut { get; set; }
        public bool PromotionItem { get; set; }
        public bool CanBeRedeemItem { get; set; }

        /// <summary>
        /// Cost to Cost3 follow the unsuffixed-first scheme of Price, giving four cost slots beside
        /// the four price slots.
        /// </summary>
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

        /// <summary>
        /// 是否有子菜单分类
        /// </summary>
        public bool SubCategory { get; set; }

        public decimal MaximumQty { get; set; }

        public bool TimeConsumingItem { get; set; }
        public bool OnlineStatus { get; set; }
        public bool QRCodeStatus { get; set; }

        /// <summary>
        /// 线上价格
        /// </summary>
        public decimal OnlinePrice1 { get; set; }
        public decimal OnlinePrice2 { get; set; }
        public decimal OnlinePrice3 { get; set; }
        public decimal OnlinePrice4 { get; set; }

        public string OnlinePicturePath { get; set; }
        public string OnlinePictureCloudAddr { get; set; }
        /// <summary>
        /// Only two online name slots exist, against four for Description, and no property in this
        /// class picks between them.
        /// </summary>
        public string OnlineDisplayName1 { get; set; }
        public string OnlineDisplayName2 { get; set; }

        /// <summary>
        /// 售罄状态的修改时间
        /// </summary>
        public DateTime? SoldOutUpdateTime { get; set; }

        /// <summary>
        /// 库存控制与库存数量
        /// </summary>
        public bool StockControl { get; set; }

        public decimal StockQty { get; set; }

        /// <summary>
        /// 库存乐观锁版本，每次库存更新加 0.01
        /// </summary>
        public decimal DVersion { get; set; }

        public bool AllowGift { get; set; }
        public bool DoNotAutoEnterSubmenuPage { get; set; }

        /// <summary>
        /// 售罄或库存变化待同步标志
        /// </summary>
        public bool SoldOutSyncFlag { get; set; }

        public bool Recommended { get; set; }

        /// <summary>
        /// 规格图片
        /// </summary>
        public string PricePicture1 { get; set; }
        /// <summary>
        /// Each PricePictureN pairs with PricePictureCloudAddrN for slots 1..4, the same local-path
        /// and cloud-address pairing as PicturePath and PictureCloudAddr.
        /// </summary>
        public string PricePictureCloudAddr1 { get; set; }
        public string PricePicture2 { get; set; }
        public string PricePictureCloudAddr2 { get; set; }
        public string PricePicture3 { get; set; }
        public string PricePictureCloudAddr3 { get; set; }
        public string PricePicture4 { get; set; }
        public string PricePictureCloudAddr4 { get; set; }

        public string BgColor { get; set; }
        public string ItemFontColor { get; set; }

        /// <summary>
        /// 会计科目
        /// </summary>
        public string XeroAccountCode { get; set; }
        public string XeroAccountId { get; set; }

        /// <summary>
        /// 积分
        /// </summary>
        public bool EnableRewardPoints { get; set; }

        public decimal PointsRedemptionMultiplier { get; set; }
        /// <summary>
        /// Required points follow the 1..4 numbering, with no unsuffixed slot.
        /// </summary>
        public decimal RequiredPoints1 { get; set; }
        public decimal RequiredPoints2 { get; set; }
        public decimal RequiredPoints3 { get; set; }
        public decimal RequiredPoints4 { get; set; }

        /// <summary>
        /// 关联查询带出的类别编码、课程编码与类别内排序（非 MenuItem 表字段）
        /// </summary>
        public string CategoryCode { get; set; }
        /// <summary>
        /// When no query fills them, these keep the C# defaults: null for CourseCode and 0 for
        /// OrderIndex.
        /// </summary>
        public string CourseCode { get; set; }

        public int OrderIndex { get; set; }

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
        /// 保存商品时要关联的类别名称，SaveMenu 据此重建 categorymenuitem
        /// </summary>
        public List<string> CategoryNames { get; set; }

        /// <summary>
        /// 当前请求语言的商品名称，空时回退到 Description1
        /// </summary>
        public string CultureDescription
        {
            // Recomputed on every get from RequestThread.CurrentLangIndex, so the value follows
            // the request that reads it. Under language4 with Description4 blank, it returns
            // Description1.
            get { return CultureText.Pick(Description1, Description2, Description3, Description4); }
        }

        /// <summary>
        /// 当前请求语言的商品详细描述，空时回退到 ItemDescription1
        /// </summary>
        public string CultureItemDescription
        {
            // Uses the same mapping as CultureDescription. When the chosen slot is blank,
            // ItemDescription1 is returned as it is, even if it is null or blank.
            get { return CultureText.Pick(ItemDescription1, ItemDescription2, ItemDescription3, ItemDescription4); }
        }
    }
}
