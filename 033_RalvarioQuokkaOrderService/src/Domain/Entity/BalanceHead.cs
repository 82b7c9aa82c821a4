/*
 * Order header used when balancing an order. It carries table and guest counts, totals and tax
 * settings, charges, discounts, vouchers, points, customer and delivery details, and pay mode,
 * together with a list of BalanceItem lines. It has no table mapping and does not derive from
 * AbstractBaseEntity. OpName and MachineID carry Required annotations, so data-annotation
 * validation rejects a header that lacks either of them. Items may stay null until AddItem creates
 * the list.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Common;
using System.ComponentModel.DataAnnotations;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
	public class BalanceHead
	{
		public string OnlineOrderId { get; set; }
		public string PickUpNo { get; set; }
		public string ReserveNo { get; set; }
		public string OrderNo { get; set; }
		public DateTime OperateTime { get; set; }
		public DateTime? DueTime { get; set; }
		public DateTime? EndDueTime { get; set; }
		public string TableNo { get; set; }
		public int Persons { get; set; }
		public int Kids { get; set; }

		public decimal Amount { get; set; }
		public decimal GST { get; set; }

		[Required]
		public string OpName { get; set; }

		[Required]
		public string MachineID { get; set; }
		public SourceKindEnum SourceKind { get; set; }
		public OrderTypeEnum OrderType { get; set; }

		public decimal DollarDiscount { get; set; }
		public DiscountKindEnum DiscountKind { get; set; }
		public bool PriceIncludesGST { get; set; }
		public decimal CurrentGSTRate { get; set; }
		public decimal ServiceCharge { get; set; }
		public decimal ServiceChargeRate { get; set; }
		/// <summary>
		/// Nullable, so "no manual rate" can be told apart from an explicit rate of zero.
		/// </summary>
		public decimal? ManualServiceChargeRate { get; set; }
		public decimal OtherCharge { get; set; }
		public decimal OtherChargeRate { get; set; }
		public decimal PackageCharge { get; set; }
		public decimal TotalRedeemPoints { get; set; }
		public decimal RedeemPoints { get; set; }
		public string DiscountOperator { get; set; }
		public string PresetDiscountCode { get; set; }
		public string VoucherID { get; set; }
		public decimal VoucherAmount { get; set; }
		public decimal VoucherDiscount { get; set; }
		public string MemberID { get; set; }
		public string CustomerName { get; set; }
		public string CustomerAddress { get; set; }
		public string CustomerTelephone { get; set; }
		public string Notes { get; set; }

		/// <summary>
		/// Stays null when no line has been added and no list has been assigned, so direct readers
		/// must check for null.
		/// </summary>
		public IList<BalanceItem> Items { get; set; }

		public string OrderVersion { get; set; }

		public bool Delivery { get; set; }
		public decimal DeliveryFee { get; set; }
		/// <summary>
		/// Nullable, so an unset choice can be told apart from an explicit false.
		/// </summary>
		public bool? PayAfterDinner { get; set; }
		public DateTime? HoldTime { get; set; }
		public string TeamNo { get; set; }
		public string TeamTables { get; set; }

		public PayModeEnum PayMode { get; set; }

		public string ChannelOrderDisplayId { get; set; }
		public string Channel { get; set; }
		public decimal Tips { get; set; }
		public SourceKindEnum OpFrom { get; set; }
		public bool PendingOrder { get; set; }
		public int OrderControlMinutes { get; set; }
		public long? GuestId { get; set; }
		public decimal DropFraction { get; set; }
		public int SourceType { get; set; }
		public decimal CurrentPointsAmount { get; set; }
		public decimal CurrentPoints { get; set; }
		public decimal DepositBalance { get; set; }
		public decimal PointsBalance { get; set; }

		/// <summary>
		/// Creates the list on the first add, so a header built without Items still accepts lines.
		/// An existing list, including one a caller supplied, is appended to rather than replaced.
		/// </summary>
		public void AddItem(BalanceItem item)
		{
			if (Items == null)
			{
				Items = new List<BalanceItem>();
			}
			Items.Add(item);
		}
	}
}
