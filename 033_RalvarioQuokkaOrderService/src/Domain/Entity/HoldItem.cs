/*
 * Describes one line of a held order, tied to its HoldHead by HoldNo, and adds print, void, redeem
 * and weight flags to the shared order item fields.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("holditemtable")]
    public class HoldItem : AbstractOrderItem
    {
        [IdField]
        public int ID { get; set; }
        [ParentIdField]
        public int HoldNo { get; set; }
        public bool Printed { get; set; }
        public bool CheckListPrinted { get; set; }
        public decimal OriginalPrice { get; set; }
        public bool VoidFlag { get; set; }
        public bool RedeemItem { get; set; }
        public bool ManuallyEnterWeight { get; set; }
        public string CategoryCode { get; set; }

        /// <summary>
        /// Ignores printAll and always returns the full Qty.
        /// </summary>
        public override decimal GetPrintJobListQty(bool printAll)
        {
            return Qty;
        }
    }
}
