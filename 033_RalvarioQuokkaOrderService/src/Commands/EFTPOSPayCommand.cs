/*
 * Gathers the details of an EFTPOS payment on an order: order, table, operator, machine, order
 * version, tip, change, rounding and pledge amounts, pay type, payment lines and item lines. It
 * also derives two values from MachineID and OpName: whether the request came from one of four
 * online sources, and a lock key.
 */
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using System.Collections.Generic;

namespace Ralvario.Quokka.Order.Service.Commands
{
    public class EFTPOSPayCommand
    {
        public string OrderNo
        {
            get; set;
        }
        public string TableNo { get; set; }
        public string OpName { get; set; }
        public string MachineID { get; set; }
        public string OrderVersion
        {
            get; set;
        }
        public decimal Tips
        {
            get; set;
        }
        public decimal ChangeAmount
        {
            get; set;
        }
        public decimal RoundingAmount
        {
            get; set;
        }

        /// <summary>
        /// 酒水抵押金额
        /// </summary>
        public decimal PledgeAmount { get; set; }
        public PayTypeEnum PayType
        {
            get; set;
        }

        public IList<PayAcctItem> PaymentItems
        {
            get; set;
        }

        public string Channel { get; set; }

        public SourceKindEnum OpFrom { get; set; }

        public long? GuestId { get; set; }
        public string CustomerName { get; set; }

        public IList<PayOrderItem> Items { get; set; }

        /// <summary>
        /// True only when MachineID exactly equals one of four fixed strings. The == comparison is
        /// ordinal and case-sensitive, so "online" or a null MachineID gives false.
        /// </summary>
        public bool FromOnline()
        {
            return "ONLINE" == MachineID || "Deliverect" == MachineID || "EASI" == MachineID || "UBER" == MachineID;
        }

        /// <summary>
        /// Joins MachineID and OpName with no separator. A null part adds nothing, so MachineID
        /// "POS1" with a null OpName gives "POS1".
        /// </summary>
        public string LockKey
        {
            get
            {
                return MachineID + OpName;
            }
        }
    }
}
