/*
 * Describes one credit note for a customer: a reference, a business date string, an amount, the
 * payment account by code and id, and the operator.
 */
namespace Ralvario.Quokka.DataSync.Service.Domain.Dtos
{
    public class CreditNoteDTO
    {
        public string ReferenceSn { get; set; }
        public string BuzDate { get; set; }
        public string CustomerCode { get; set; }
        public decimal Amount { get; set; }
        public string PaymentAccountCode { get; set; }
        public string PaymentAccountId { get; set; }

        public string OperateBy { get; set; }
    }
}
