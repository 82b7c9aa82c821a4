/*
 * Reads stored merchant receipts by transaction ID, either one at a time or for a set of IDs, and
 * forwards each call to the repository from BaseService.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Service.Application
{
    public class EftMerReceiptService : BaseService<EftMerReceipt, IEftMerReceiptRepository>, IEftMerReceiptService
    {

        public EftMerReceipt GetEftMerReceiptByTransId(string transactionId)
        {
            return GetRepository().GetEftMerReceiptByTransId(transactionId);
        }

        public IEnumerable<EftMerReceipt> ListEftMerReceiptByTransIds(IEnumerable<string> transactionIds)
        {
            // The ID collection is passed through unchanged, so the repository decides what an
            // empty or null set returns.
            return GetRepository().ListEftMerReceiptByTransIds(transactionIds);
        }
    }
}
