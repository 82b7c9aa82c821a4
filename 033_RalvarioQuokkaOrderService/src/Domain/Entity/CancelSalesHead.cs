/*
 * Persisted header of a cancelled sale, keyed by OrderNo in cancelsaleshead, with its cancelled
 * item lines. OrderType is computed rather than stored: a stored SourceOrderType takes precedence,
 * and only when that is None is the type derived from BillKind through OrderTypeAndKindConverter.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Common;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Service;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("cancelsaleshead")]
    public class CancelSalesHead:AbstractBaseEntity
    {
        [IdField]
        public string OrderNo { get; set; }
        public DateTime OrderDate { get; set; }

        public string Operator { get; set; }
        public string MachineID { get; set; }

        public string TableNo { get; set; }

        public SourceKindEnum SourceKind { get; set; }

        public BillKindEnum BillKind { get; set; }
        public DateTime? CreateAt { get; set; }
        public DateTime? OperateAt { get; set; }
        public OrderTypeEnum SourceOrderType { get; set; }

        /// <summary>
        /// 作废原因
        /// </summary>
        public string Reason { get; set; }

        public IList<CancelSalesItem> salesItems { get; set; }

        public OrderTypeEnum OrderType
        {
            get
            {
                if(SourceOrderType == OrderTypeEnum.None)
                {
                    return OrderTypeAndKindConverter.ToBillType(BillKind);
                }
                return SourceOrderType;
            }
            // The setter discards its value, so mapping or deserialisation can assign OrderType
            // without effect, and the getter always recomputes it.
            set { }
        }
    }
}
