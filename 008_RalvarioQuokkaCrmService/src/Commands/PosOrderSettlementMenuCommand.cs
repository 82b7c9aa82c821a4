using System;
namespace Ralvario.Quokka.Crm.Service.Commands
{
    /// <summary>
    /// One order line sent with a settlement, used for point and exchange calculation.
    /// </summary>
    public class PosOrderSettlementMenuCommand
    {
        public string itemGroup { get; set; }//*菜单分类
        public string itemCategory { get; set; }// * 菜单父分类
        public string itemCode { get; set; }//* 菜单子类， 通常为菜单的菜品号
        public DateTime orderTime { get; set; }//* 点单时间
        public int amount { get; set; }//* 明细总金额
        public decimal itemNumber { get; set; }//* 菜品数量
        /// <summary>
        /// unitPrice, amount and realPayAmount are integers in the smallest currency unit.
        /// </summary>
        public int unitPrice { get; set; }//* 明细单价
        public int realPayAmount { get; set; }//* 实付金额
        /// <summary>
        /// Quantity of this line paid by point exchange rather than money.
        /// </summary>
        public decimal exchangeNumber { get; set; }//* 菜品兑换数量
        public int instruction { get; set; }//* 明细标记注释(0否，正常，1退菜 2赠菜 3招待)
    }
}
