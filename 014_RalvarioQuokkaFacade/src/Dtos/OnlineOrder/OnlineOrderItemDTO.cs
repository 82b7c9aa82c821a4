using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos.OnlineOrder
{
    /// <summary>
    /// One item line of an online order. ReturnQty, ItemType and Condition are nullable, so a
    /// missing value stays null rather than 0. Qty is decimal, while ReturnQty holds whole units
    /// only.
    /// </summary>
    public class OnlineOrderItemDTO
    {

        /// <summary>
        /// ItemId identifies the line, and IdNo ties it to the bill detail line.
        /// </summary>
        public long ItemId { get; set; }
        /// <summary>
        /// 菜品类目
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// 菜品代码
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductDesc { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Qty { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 套餐价格
        /// </summary>
        public decimal PackagePrice { get; set; }
        /// <summary>
        /// 价格类型
        /// </summary>
        public int PriceKind { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// 子描述
        /// </summary>
        public string SubDescription { get; set; }
        /// <summary>
        /// 商品类型
        /// </summary>
        public int? ItemType { get; set; }


        /// <summary>
        /// 商品类型描述
        /// </summary>
        public string ItemTypeDesc { get; set; }

        /// <summary>
        /// 退款情况下商品退款数量
        /// </summary>
        public int? ReturnQty {get;set;}
        /// <summary>
        /// 备注
        /// </summary>
        public bool Instruction { get; set; }

        /// <summary>
        /// d商品状态
        /// </summary>
        public int? Condition { get; set; }
        /// <summary>
        /// 折扣
        /// </summary>
        public decimal Discount { get; set; }

        /// <summary>
        /// 商品税金
        /// </summary>
        public decimal TaxRate { get; set; }


        /// <summary>
        /// 兑换商品
        /// </summary>
        public bool RedeemItem { get; set; }

        /// <summary>
        /// 兑换商品花费赚取积分
        /// </summary>
        public decimal RedeemPoints { get; set; }

        /// <summary>
        /// 特殊订单
        /// </summary>
        public string SpecialOrder { get; set; }

        /// <summary>
        /// 账单明细号
        /// </summary>
        public int IdNo { get; set; }

        /// <summary>
        /// 积分兑换商品数量
        /// </summary>
        public decimal PointsRedeemItemQty { get; set; }
    }
}
