/*
 * Builds a balance response as a field-by-field copy of an order panel DTO. BalanceResp adds no
 * members of its own, so callers receive the same shape as OrderPanelDTO, produced through the
 * static Map factory.
 */
using Ralvario.Quokka.Facade.Dtos;

namespace Ralvario.Quokka.Facade.Response
{
    /// <summary>
    /// Derives from OrderPanelDTO, so it can be passed wherever that DTO type is accepted while
    /// remaining a distinct response type.
    /// </summary>
    public class BalanceResp : OrderPanelDTO
    {
        /// <summary>
        /// Creates a new BalanceResp and copies the listed properties from entity. entity must not
        /// be null, because every property read dereferences it. Any OrderPanelDTO property left
        /// out of the initializer keeps its default value in the result, so a member added to the
        /// DTO must also be added here or it is silently dropped from the response.
        /// </summary>
        public static BalanceResp Map(OrderPanelDTO entity)
        {
            // Every member except CourseItems and Items is assigned directly, so any
            // reference-type member is shared between the entity and the response. For those two,
            // ToList builds new lists: adding or removing entries on the response leaves the
            // entity's collections unchanged, though the item objects themselves are still shared.
            // ToList throws ArgumentNullException when either source collection is null, so both
            // must be set before Map is called.
            return new BalanceResp
            {
                Payments = entity.Payments,
                CancelFlag = entity.CancelFlag,
                AllowEFTPOSRefund = entity.AllowEFTPOSRefund,
                OrderNo = entity.OrderNo,
                DueTime = entity.DueTime,
                TableNo = entity.TableNo,
                Persons = entity.Persons,
                Amount = entity.Amount,
                GST = entity.GST,
                DeliveryFee = entity.DeliveryFee,
                OpName = entity.OpName,
                MachineID = entity.MachineID,
                OrderType = entity.OrderType,
                SourceKind = entity.SourceKind,
                DollarDiscount = entity.DollarDiscount,
                DiscountKind = entity.DiscountKind,
                PriceIncludesGST = entity.PriceIncludesGST,
                CurrentGSTRate = entity.CurrentGSTRate,
                ServiceCharge = entity.ServiceCharge,
                ServiceChargeRate = entity.ServiceChargeRate,
                OtherCharge = entity.OtherCharge,
                OtherChargeRate = entity.OtherChargeRate,
                PackageCharge = entity.PackageCharge,
                TotalRedeemPoints = entity.TotalRedeemPoints,
                RedeemPoints = entity.RedeemPoints,
                DiscountOperator = entity.DiscountOperator,
                PresetDiscountCode = entity.PresetDiscountCode,
                VoucherID = entity.VoucherID,
                VoucherAmount = entity.VoucherAmount,
                VoucherDiscount = entity.VoucherDiscount,
                MemberID = entity.MemberID,
                CustomerName = entity.CustomerName,
                CustomerAddress = entity.CustomerAddress,
                CustomerTelephone = entity.CustomerTelephone,
                Notes = entity.Notes,
                OrderDate = entity.OrderDate,
                OrderPrinted = entity.OrderPrinted,
                Tips = entity.Tips,
                ServicePerson = entity.ServicePerson,
                PaidAmount = entity.PaidAmount,
                InvoiceNo = entity.InvoiceNo,
                Surcharge = entity.Surcharge,
                HoldTime = entity.HoldTime,
                SaleTotalAmount = entity.SaleTotalAmount,
                SaleAmount = entity.SaleAmount,
                SalePaidAmount = entity.SalePaidAmount,
                SaleReceivableAmount = entity.SaleReceivableAmount,
                FullTotalAmount = entity.FullTotalAmount,
                ItemDiscount = entity.ItemDiscount,
                TotalDiscount = entity.TotalDiscount,
                ItemExchangeRedeemPoints = entity.ItemExchangeRedeemPoints,
                FullPromotionAmount = entity.FullPromotionAmount,
                DiscountRate = entity.DiscountRate,
                PaymentStatus = entity.PaymentStatus,
                PayAfterDinner = entity.PayAfterDinner,
                PledgeProcessed = entity.PledgeProcessed,
                PledgeProcessing = entity.PledgeProcessing,
                OnlineOrderId = entity.OnlineOrderId,
                ReserveNo = entity.ReserveNo,
                OrderVersion = entity.OrderVersion,
                TeamNo = entity.TeamNo,
                TeamTables = entity.TeamTables,
                RalvarioTOTableLocked = entity.RalvarioTOTableLocked,
                OrderPortalInfoDTO = entity.OrderPortalInfoDTO,
                UsedGiftCard = entity.UsedGiftCard,
                CourseItems = entity.CourseItems.ToList(),
                Items = entity.Items.ToList(),
                Kids = entity.Kids,
                ManualServiceChargeRate = entity.ManualServiceChargeRate,
                SpecialCharge = entity.SpecialCharge,
                GuestId = entity.GuestId,
                UnfinishedPayments = entity.UnfinishedPayments,
                TableTimeUntil = entity.TableTimeUntil,
                CurrentPoints = entity.CurrentPoints,
                CurrentPointsAmount = entity.CurrentPointsAmount,
                AccumulatedPointsUsed = entity.AccumulatedPointsUsed,
                AccumulatedPointsRefunded = entity.AccumulatedPointsRefunded,
                AccumulatedPointsUsedAmount = entity.AccumulatedPointsUsedAmount,
                AccumulatedPointsRefundedAmount = entity.AccumulatedPointsRefundedAmount,
                AccumulatedPoints = entity.AccumulatedPoints,
                AccumulatedPointsAmount = entity.AccumulatedPointsAmount
               
            };
        }
    }
}
