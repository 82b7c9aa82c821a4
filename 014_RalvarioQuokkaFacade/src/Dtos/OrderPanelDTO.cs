using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// An order as shown on the order panel: the order fields, its grouped payments, voucher
    /// discounts and points used, and for a cancelled order who cancelled it, when and why.
    /// </summary>
    public class OrderPanelDTO : OrderDTO
    {
        public IEnumerable<OrderPanelPayDTO> Payments { get; set; }

        public List<OrderPanelDiscountDTO> Discounts { get; set; }

        /// <summary>
        /// 是否为已取消订单
        /// </summary>
        public bool CancelFlag { get; set; }

        public string CancelReason { get; set; }

        public string CancelOperator { get; set; }

        public DateTime? CancelAt { get; set; }

        /// <summary>
        /// 是否允许通过EFTPOS退款
        /// </summary>
        public bool AllowEFTPOSRefund { get; set; }

        public decimal AccumulatedPointsUsed { get; set; }

        public decimal AccumulatedPointsRefunded { get; set; }

        public decimal AccumulatedPointsUsedAmount { get; set; }

        public decimal AccumulatedPointsRefundedAmount { get; set; }

        public decimal AccumulatedPoints { get; set; }

        public decimal AccumulatedPointsAmount { get; set; }

        /// <summary>
        /// Copies the order head fields by name; Items, Payments and the panel-only fields are left
        /// for the caller. A null order gives null.
        /// </summary>
        public static OrderPanelDTO Map(OrderHead entity)
        {
            return EntityUtils.Mapper<OrderHead, OrderPanelDTO>(entity);
        }
    }
}
