/*
 * Writes and reads order-head drafts with Dapper, on top of a generic base repository that
 * supplies the SQL prefix, the table name, connections and statement execution. SpeedInsert turns
 * the names from ListColumns into a parenthesised list of named placeholders and binds each one
 * from the entity through a hand-written parameter dictionary. GetValidById loads one draft by
 * order number and skips rows whose DelFlag is not 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository
{
    /// <summary>
    /// Entity-specific column names and queries for OrderHeadDraft; the rest of the persistence
    /// plumbing comes from BaseRepository.
    /// </summary>
    public class OrderHeadDraftRepository : BaseRepository<OrderHeadDraft>, IOrderHeadDraftRepository
    {
        /// <summary>
        /// The order here sets the order of the placeholders SpeedInsert emits. "SpecialCharge"
        /// must stay the final entry, because SpeedInsert leaves the comma off after that name
        /// only.
        /// </summary>
        public override string[] ListColumns()
        {
            return new string[]
            {
                "BookingNo", "Credit", "CheckoutCompleteTime", "OrderPrinted", "Tips",
                "OrderDate", "OrderNo", "Persons", "TableNo", "ServicePerson",
                "Amount", "GST", "PaidAmount", "InvoiceNo", "VIPNo", "OpName",
                "ServiceCharge", "ServiceChargeRate", "Surcharge", "PackageCharge",
                "MachineID", "BillKind", "SourceKind", "DollarDiscount", "DueTime",
                "DiscountKind", "Delivery", "OtherCharge", "OtherChargeRate",
                "PriceIncludesGST", "CurrentGSTRate", "SplitBill", "CustomerName",
                "RedeemPoints", "DiscountOperator", "MemberID", "CurrentPoints",
                "CustomerAddress", "CustomerTelephone", "PointsUploaded",
                "AwardEffective", "PresetDiscountCode", "VoucherID", "VoucherAmount",
                "VoucherDiscount", "TotalRedeemPoints", "SelfOrderMenuGroup",
                "Notes", "DeliveryFee", "PayAfterDinner", "BuzUpdateAt",
                "EndDueTime", "HoldTime", "SourceOrderType", "TeamNo",
                "TeamTables", "PayMode", "ChannelOrderDisplayId", "Channel",
                "Kids", "ManualServiceChargeRate", "ExperienceFlag",
                "PendingOrder", "DelFlag","SpecialCharge"
            };
        }
        public void SpeedInsert(OrderHeadDraft orderHD)
        {
            // The statement starts with the base-class prefix and gets a placeholder list
            // appended, e.g. " (@BookingNo, @Credit, ..., @SpecialCharge)".
            StringBuilder strBuilder = new StringBuilder(getBatchAddSqlPrex());
            strBuilder.Append(" (");
            foreach (string col in ListColumns())
            {
                strBuilder.Append($"@{col}");
                // The separator is chosen by name, not position. For the columns X, SpecialCharge
                // the output is "@X, @SpecialCharge". A column added after SpecialCharge would get
                // no comma before it, and the generated SQL would not parse.
                if(col != "SpecialCharge"){
                   strBuilder.Append(", ");
                }
            }
            strBuilder.Append(")");
            var sqlText = strBuilder.ToString();        
             // Each placeholder needs a key here with the same name. The keys are typed by hand,
             // not taken from ListColumns, so a new column must be added in both places. Their
             // order differs from the column list (Kids, SpecialCharge, ManualServiceChargeRate),
             // which is harmless because Dapper binds by name. A repeated key would make the
             // dictionary initializer throw. PayAfterDinner is the only value coalesced, so a null
             // there is stored as false rather than NULL.
             DynamicParameters parameters = new DynamicParameters(new Dictionary<string, object>
            {
                { "@BookingNo", orderHD.BookingNo},
                { "@Credit", orderHD.Credit},
                { "@CheckoutCompleteTime", orderHD.CheckoutCompleteTime},
                { "@OrderPrinted", orderHD.OrderPrinted},
                { "@Tips", orderHD.Tips},
                { "@OrderDate", orderHD.OrderDate},
                { "@OrderNo", orderHD.OrderNo},
                { "@Persons", orderHD.Persons},
                { "@TableNo", orderHD.TableNo},
                { "@ServicePerson", orderHD.ServicePerson},
                { "@Amount", orderHD.Amount},
                { "@GST", orderHD.GST},
                { "@PaidAmount", orderHD.PaidAmount},
                { "@InvoiceNo", orderHD.InvoiceNo},
                { "@VIPNo", orderHD.VIPNo},
                { "@OpName", orderHD.OpName},
                { "@ServiceCharge", orderHD.ServiceCharge},
                { "@ServiceChargeRate", orderHD.ServiceChargeRate},
                { "@Surcharge", orderHD.Surcharge},
                { "@PackageCharge", orderHD.PackageCharge},
                { "@MachineID", orderHD.MachineID},
                { "@BillKind", orderHD.BillKind},
                { "@SourceKind", orderHD.SourceKind},
                { "@DollarDiscount", orderHD.DollarDiscount},
                { "@DueTime", orderHD.DueTime},
                { "@DiscountKind", orderHD.DiscountKind},
                { "@Delivery", orderHD.Delivery},
                { "@OtherCharge", orderHD.OtherCharge},
                { "@OtherChargeRate", orderHD.OtherChargeRate},
                { "@PriceIncludesGST", orderHD.PriceIncludesGST},
                { "@CurrentGSTRate", orderHD.CurrentGSTRate},
                { "@SplitBill", orderHD.SplitBill},
                { "@CustomerName", orderHD.CustomerName},
                { "@RedeemPoints", orderHD.RedeemPoints},
                { "@DiscountOperator", orderHD.DiscountOperator},
                { "@MemberID", orderHD.MemberID},
                { "@CurrentPoints", orderHD.CurrentPoints },
                { "@CustomerAddress", orderHD.CustomerAddress },
                { "@CustomerTelephone", orderHD.CustomerTelephone },
                { "@PointsUploaded", orderHD.PointsUploaded },
                { "@AwardEffective", orderHD.AwardEffective },
                { "@PresetDiscountCode", orderHD.PresetDiscountCode },
                { "@VoucherID", orderHD.VoucherID },
                { "@VoucherAmount", orderHD.VoucherAmount },
                { "@VoucherDiscount", orderHD.VoucherDiscount },
                { "@TotalRedeemPoints", orderHD.TotalRedeemPoints },
                { "@SelfOrderMenuGroup", orderHD.SelfOrderMenuGroup },
                { "@Notes", orderHD.Notes },
                { "@DeliveryFee", orderHD.DeliveryFee },
                { "@PayAfterDinner", orderHD.PayAfterDinner ?? false },
                { "@BuzUpdateAt", orderHD.BuzUpdateAt },
                { "@EndDueTime", orderHD.EndDueTime},
                {"@HoldTime",orderHD.HoldTime},
                {"@SourceOrderType",orderHD.SourceOrderType},
                {"@TeamNo",orderHD.TeamNo},
                {"@TeamTables",orderHD.TeamTables},
                {"@PayMode",orderHD.PayMode},
                {"@ChannelOrderDisplayId",orderHD.ChannelOrderDisplayId},
                {"@Channel",orderHD.Channel},
                {"@SpecialCharge",orderHD.SpecialCharge},
                {"@Kids" , orderHD.Kids},
                {"@ExperienceFlag", orderHD.ExperienceFlag},
                {"@PendingOrder", orderHD.PendingOrder},
                {"@DelFlag",orderHD.DelFlag},
                {"@ManualServiceChargeRate",orderHD.ManualServiceChargeRate},
            });
            // The finished statement and its parameters are handed to the base class helper to
            // run.
            execSql(sqlText, parameters);
        }

        public OrderHeadDraft GetValidById(string orderNo)
        {
             // The connection lives only for this lookup and is disposed when the using block
             // ends.
             using (var conn = GetDbConnection()) {
                // DelFlag = 0 keeps soft-deleted drafts out of the result. GetMerSqlCon(null)
                // appends a further condition supplied by the base class, and the column list
                // comes from GetColumns. The order number is passed as a parameter, not spliced
                // into the text.
                var sqlText = string.Format("select {0} from {1} a where OrderNo = @orderNo and DelFlag = 0 {2}",
                                GetColumns(), GetTableName(), GetMerSqlCon(null));
                // The fourth argument turns buffering on, so every matching row is read into
                // memory before the connection closes.
                var listDal = conn.Query<OrderHeadDraft>(sqlText,
                                    new { orderNo = orderNo },
                                    null,true);
                // Returns null when no undeleted row matches. If several match, the first one the
                // database returns wins, since the query has no ORDER BY.
                return listDal.FirstOrDefault();
            }
        }
    }
}
