/*
 * Holds order search filters: payment status, time range, search key, pay method, operator, order
 * type and machine.
 */
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Service;
using System;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    public class OrderSearchField
    {
        public Int32? PaymentStatus { get; set; }

        public DateTime? StartTime { get; set; }

        public DateTime? EndTime { get; set; }

        public string SearchKey { get; set; }

        public string PayBy { get; set; }

        public string Operator { get; set; }

        public int OrderType { get; set; }

        public string MachineID { get; set; }

        /// <summary>
        /// 不暴露BillKind给前端
        /// </summary>
        public int? BillKind
        {
            get
            {
                if (OrderType == 0) return null;
                return (int)OrderTypeAndKindConverter.ToBillKind((OrderTypeEnum)OrderType);
            }
        }
    }
}
