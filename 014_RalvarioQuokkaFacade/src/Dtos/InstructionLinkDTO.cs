using System;
using System.Collections.Generic;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// One selectable item within an instruction group. What Code refers to depends on Kind.
    /// CategoryList is not initialised and stays null until it is set.
    /// </summary>
    public class InstructionLinkDTO
    {
        /// <summary>
        /// PriceList starts empty, so a body that omits it leaves an empty list rather than null.
        /// An explicit JSON null still sets it to null.
        /// </summary>
        public InstructionLinkDTO()
        {
            this.PriceList = new List<MenuItemPriceDTO>();
        }
        
        /// <summary>
        /// Item代码
        /// </summary>
        public string ItemCode { get; set; }
        /// <summary>
        /// 指定是已转菜或是未变菜
        /// </summary>
        public int Kind { get; set; }
        /// <summary>
        /// 根据Kind值而表示菜单或指示代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Qty { get; set; }
        /// <summary>
        /// 数据库id
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 本菜价格
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 税率
        /// </summary>
        public decimal TaxRate { get; set; }
        /// <summary>
        /// 菜品类别
        /// </summary>
        public IList<CategorySimpleDTO> CategoryList { get; set; }
        /// <summary>
        /// Item条件
        /// </summary>
        public ItemConditionEnum Condition { get; set; }
        /// <summary>
        /// MaximunCharge
        /// </summary>
        public bool MaximunCharge { get; set; }
        /// <summary>
        /// 是否是默认菜品
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// 本菜是否拥有各时段不同的价位
        /// </summary>
        public bool MultiPrice { get; set; }

        
        /// <summary>
        /// 指示菜description中文
        /// </summary>
        [Obsolete("多语言")]
        public string Description1 { get; set; }

        /// <summary>
        /// 指示菜description英文
        /// </summary>
        [Obsolete("多语言")]
        public string Description2 { get; set; }
        /// <summary>
        /// 指示菜多语言描述
        /// </summary>
        public string CultureDescription { get; set; }

        /// <summary>
        /// 是否已售完
        /// </summary>
        public bool SoldOut { get; set; }
        /// <summary>
        /// 菜品在餐厅中是否处于活动状态
        /// </summary>
        public bool Active { get; set; }
        /// <summary>
        /// SubGroupCode
        /// </summary>
        public string SubGroupCode { get; set; }
        /// <summary>
        /// 是否允许折扣
        /// </summary>
        public bool AllowDiscount { get; set; }
        /// <summary>
        /// 是否是礼券兑换商品
        /// </summary>
        public bool CanBeRedeemItem { get; set; }
        /// <summary>
        /// 是否是促销品
        /// </summary>
        public bool PromotionItem { get; set; }
        /// <summary>
        /// OtherChargeItem
        /// </summary>
        public bool OtherChargeItem { get; set; }
        /// <summary>
        /// BorderColor
        /// </summary>
        public string BorderColor { get; set; }
        /// <summary>
        /// 根据期间而变的价位清单
        /// </summary>
        public IList<MenuItemPriceDTO> PriceList { get; set; }
        public string PictureUrl { get; set; }
        public string BgColor { get; set; }
        public string ItemFontColor { get; set; }
        public int DefaultPriceKind { get; set; }
        /// <summary>
        /// DefaultPriceKind is a raw int. DefaultPrice is a separate property from PriceList and is
        /// null unless it is set.
        /// </summary>
        public MenuItemPriceDTO DefaultPrice { get; set; }
    }
}
