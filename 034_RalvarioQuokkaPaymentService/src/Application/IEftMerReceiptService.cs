/*
 * Contract for reading EftMerReceipt records by transaction ID: one receipt for a single ID, or a
 * sequence of receipts for a collection of IDs.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Service.Application
{
    #region Interface
    public interface IEftMerReceiptService : IBaseService<EftMerReceipt>
    {
        EftMerReceipt GetEftMerReceiptByTransId(string transactionId);

        IEnumerable<EftMerReceipt> ListEftMerReceiptByTransIds(IEnumerable<string> transactionId);
    }
    #endregion
}
