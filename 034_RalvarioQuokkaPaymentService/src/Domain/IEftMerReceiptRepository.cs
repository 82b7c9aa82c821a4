/*
 * Data-access contract for EftMerReceipt records: one receipt by transaction ID, or several
 * receipts for a collection of IDs.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    public interface IEftMerReceiptRepository : IBaseRepository<EftMerReceipt>
    {
        EftMerReceipt GetEftMerReceiptByTransId(string transactionId);

        IEnumerable<EftMerReceipt> ListEftMerReceiptByTransIds(IEnumerable<string> transactionIds);
    }
}
