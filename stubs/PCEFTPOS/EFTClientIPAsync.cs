// Small stand-in for the PC-EFTPOS TCP/IP client SDK, written for this project: card terminals are devices, so
// this client simulates one in memory. Connecting needs only an address and a port; every transaction is approved
// ("00") after a display prompt and a receipt, and the last transaction and its receipt can be read back.
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading.Channels;
using Ralvario.Quokka.Common.PCEFTPOS.Model;

namespace Ralvario.Quokka.Common.PCEFTPOS
{
    public class EFTClientIPAsync : IEFTClientIPAsync
    {
        private static readonly EFTClientIPAsync instance = new EFTClientIPAsync();

        private readonly Channel<EFTResponse> responses = Channel.CreateUnbounded<EFTResponse>();
        private readonly ConcurrentDictionary<string, EFTTransactionResponse> transactions = new ConcurrentDictionary<string, EFTTransactionResponse>();

        /// <summary>
        /// One client for the process, as there is one terminal connection.
        /// </summary>
        public static IEFTClientIPAsync Instance()
        {
            return instance;
        }

        public bool IsConnected { get; private set; }

        public Task<bool> ConnectAsync(string hostName, int hostPort, bool useSSL)
        {
            IsConnected = !string.IsNullOrWhiteSpace(hostName) && hostPort > 0;
            return Task.FromResult(IsConnected);
        }

        public Task<bool> WriteRequestAsync(EFTRequest request)
        {
            if (!IsConnected || request == null)
            {
                return Task.FromResult(false);
            }
            foreach (var response in Answer(request))
            {
                responses.Writer.TryWrite(response);
            }
            return Task.FromResult(true);
        }

        public async Task<EFTResponse> ReadResponseAsync(CancellationToken cancellationToken)
        {
            return await responses.Reader.ReadAsync(cancellationToken);
        }

        private IEnumerable<EFTResponse> Answer(EFTRequest request)
        {
            if (request is EFTTransactionRequest txn)
            {
                var kind = txn.TxnType == TransactionType.REFUND ? "REFUND" : "PURCHASE";
                yield return new EFTDisplayResponse { DisplayText = new[] { "PROCESSING", "PLEASE WAIT" } };
                var receipt = new[] { "SIMULATED TERMINAL", kind + " AUD " + txn.AmtPurchase.ToString("0.00", CultureInfo.InvariantCulture), "REF " + txn.TxnRef, "APPROVED 00", "" };
                yield return new EFTReceiptResponse { ReceiptText = receipt };
                var result = new EFTTransactionResponse
                {
                    TxnType = txn.TxnType,
                    TxnRef = txn.TxnRef,
                    AmtPurchase = txn.AmtPurchase,
                    CardType = "DEBIT",
                    Success = true,
                    ResponseCode = "00",
                    ResponseText = "APPROVED",
                    ReceiptText = receipt
                };
                transactions[txn.TxnRef ?? ""] = result;
                yield return result;
            }
            else if (request is EFTGetLastTransactionRequest last)
            {
                transactions.TryGetValue(last.TxnRef ?? "", out var found);
                yield return found == null
                    ? new EFTGetLastTransactionResponse { TxnRef = last.TxnRef, ResponseCode = "N7", ResponseText = "NO TRANSACTION" }
                    : new EFTGetLastTransactionResponse
                    {
                        TxnType = found.TxnType, TxnRef = found.TxnRef, AmtPurchase = found.AmtPurchase, AmtTip = found.AmtTip,
                        CardType = found.CardType, CardName = found.CardName, Success = found.Success,
                        ResponseCode = found.ResponseCode, ResponseText = found.ResponseText
                    };
            }
            else if (request is EFTReprintReceiptRequest reprint)
            {
                transactions.TryGetValue(reprint.OriginalTxnRef ?? "", out var found);
                yield return new EFTReprintReceiptResponse
                {
                    Success = found != null,
                    ResponseCode = found != null ? "00" : "N7",
                    ResponseText = found != null ? "APPROVED" : "NO RECEIPT",
                    ReceiptText = found != null ? found.ReceiptText : new[] { "" }
                };
            }
            // A key press (EFTSendKeyRequest) needs no answer.
        }
    }
}
