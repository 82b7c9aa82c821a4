/*
 * Describes an order placed on hold. The header carries customer, discount, voucher, membership
 * and dining details, and HoldItems carries its lines, which point back to this header through
 * their own HoldNo.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("holdheadtable")]
    public class HoldHead : AbstractOrderHead
    {
        /// <summary>
        /// HoldNo is the key. HoldItem.HoldNo, its parent field, must hold the same value for an
        /// item to belong to this hold.
        /// </summary>
        [IdField]
        public int HoldNo { get; set; }
        
        public DateTime HoldDate { get; set; }
        public DiscountKindEnum DiscountKind { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal DiscountDollar { get; set; }
        public string MachineID { get; set; }
        public string OpName { get; set; }
        public string CustomerName { get; set; }
        public string Telephone { get; set; }
        /// <summary>
        /// Nullable, so a hold can exist with no due time set.
        /// </summary>
        public DateTime? DueTime { get; set; }
        public bool GSTStatus { get; set; }
        public string DiscountOperator { get; set; }
        public string MemberID { get; set; }
        public int VIPNo { get; set; }
        public decimal CurrentPoints { get; set; }
        public string CustomerAddress { get; set; }
        public bool AwardEffective { get; set; }
        public string PresetDiscountCode { get; set; }
        public string VoucherID { get; set; }
        public decimal VoucherAmount { get; set; }
        public string Notes { get; set; }
        public bool IsEatIn { get; set; }
        public string PagerNo { get; set; }

        public IList<HoldItem> HoldItems { get; set; }
    }
}
