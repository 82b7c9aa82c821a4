/*
 * Records one discount applied to an order, with its type, amount, points used, member, voucher
 * and flag, linked to the order through OrderNo.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("OrderDiscounts")]
    [TableSplit(TableSplitAlgorithmEnum.ONE_DAY_ONE_TABLE)]
    public class OrderDiscounts : AbstractBaseEntity
    {
        [IdField]
        public int IDNo { get; set; }
        [ParentIdField]
        public string OrderNo { get; set; }
        public DateTime OrderDate { get; set; }
        public string DiscountType { get; set; }
        public decimal PointsUsed { get; set; }
        public decimal Amount { get; set; }
        public string MemberCode { get; set; }
        public string VoucherID { get; set; }
        public int DiscountFlag { get; set; }
        public string Notes { get; set; }
    }
}
