// Stand-in for Windcave's terminal API (WindcaveAPIUrl), written for this project from 014
// Payment/Windcave/WindcaveRemoteService: one endpoint taking <Scr action="doScrHIT" user key> XML by
// POST. Purchase and Refund (unmatched, or matched to a purchase by its DpsTxnRef) start a transaction
// on the station's terminal, which shows PRESENT/INSERT CARD with a CANCEL button; Status tells its
// state and, a second after it started, completes it: approved for the amount asked unless its cents
// decline it (Approval.cs), the CANCEL button (UI) was pressed, or a matched refund finds no purchase
// or more than the purchase has left. Receipt gives a completed transaction's receipt again.
using System.Collections.Concurrent;
using System.Globalization;
using System.Xml.Linq;

namespace PaymentServices
{
    /// <summary>
    /// Any user and key that are not blank are accepted here, whereas Windcave's real endpoint
    /// checks them against the account and refuses wrong ones.
    /// </summary>
    public static class Windcave
    {
        private const int ReceiptWidth = 24;
        private static readonly ConcurrentDictionary<string, WindcaveTxn> txns = new ConcurrentDictionary<string, WindcaveTxn>();
        private static int reference;

        public static void Map(WebApplication app)
        {
            app.MapPost("/", async (HttpRequest request) =>
            {
                using var reader = new StreamReader(request.Body);
                var scr = XElement.Parse(await reader.ReadToEndAsync());
                string Value(string name) => (string)scr.Element(name) ?? "";
                string txnType = Value("TxnType"), txnRef = Value("TxnRef");
                XElement reply;
                if (string.IsNullOrWhiteSpace((string)scr.Attribute("user")) || string.IsNullOrWhiteSpace((string)scr.Attribute("key")))
                    reply = NotDone(txnType, txnRef, "AU", "INVALID USER OR KEY");
                else if (txnType == "Purchase" || txnType == "Refund")
                    reply = Status(txns.GetOrAdd(txnRef, _ => Start(txnType, txnRef, Value("Amount"), Value("DpsTxnRef"))));
                else if (txnType == "Status")
                    reply = txns.TryGetValue(txnRef, out var txn) ? Status(txn) : NotDone(txnType, txnRef, "PJ", "TRANSACTION NOT FOUND");
                else if (txnType == "UI")
                    reply = new XElement("Scr", new XElement("TxnType", txnType), new XElement("TxnRef", txnRef), new XElement("Success", Cancel(txnRef) ? 1 : 0));
                else if (txnType == "Receipt")
                    reply = txns.TryGetValue(txnRef, out var done) && done.Complete ? Final(done, Value("DuplicateFlag") == "1") : NotDone(txnType, txnRef, "PJ", "NO RECEIPT");
                else
                    reply = NotDone(txnType, txnRef, "XX", "UNKNOWN TXNTYPE");
                return Results.Content(reply.ToString(SaveOptions.DisableFormatting), "text/xml");
            });
        }

        private static WindcaveTxn Start(string txnType, string txnRef, string amount, string dpsTxnRef)
        {
            var txn = new WindcaveTxn { TxnType = txnType, TxnRef = txnRef, Amount = decimal.Parse(amount, CultureInfo.InvariantCulture) };
            if (txnType == "Refund" && dpsTxnRef.Length > 0)
            {
                txn.Purchase = txns.Values.FirstOrDefault(x => x.TxnType == "Purchase" && x.Approved && x.TerminalRef == dpsTxnRef);
                if (txn.Purchase == null) txn.Refused = "NO MATCHING PURCHASE";
                else if (txn.Amount > txn.Purchase.Amount - txn.Purchase.Refunded) txn.Refused = "REFUND EXCEEDS PURCHASE";
            }
            return txn;
        }

        private static bool Cancel(string txnRef)
        {
            if (!txns.TryGetValue(txnRef, out var txn)) return false;
            lock (txn)
            {
                if (txn.Complete) return false;
                txn.Cancelled = true;
                return true;
            }
        }

        private static XElement Status(WindcaveTxn txn)
        {
            lock (txn)
            {
                if (!txn.Complete && (txn.Cancelled || txn.Refused != null || DateTime.Now - txn.Started >= TimeSpan.FromSeconds(1)))
                    Complete(txn);
                if (txn.Complete) return Final(txn, false);
            }
            return new XElement("Scr", new XElement("TxnType", txn.TxnType), new XElement("TxnRef", txn.TxnRef),
                new XElement("StatusId", 2), new XElement("TxnStatusId", 2), new XElement("Complete", 0),
                new XElement("DL1", "PRESENT/INSERT"), new XElement("DL2", "CARD"), new XElement("B1", ""), new XElement("B2", "CANCEL"));
        }

        private static void Complete(WindcaveTxn txn)
        {
            txn.Approved = !txn.Cancelled && txn.Refused == null && Approval.Approves(Approval.Cents(txn.Amount));
            txn.ResultCode = txn.Approved ? "00" : txn.Cancelled ? "TC" : "05";
            txn.ResultText = txn.Approved ? "APPROVED" : txn.Cancelled ? "CANCELLED" : txn.Refused ?? "DECLINED";
            txn.TerminalRef = Interlocked.Increment(ref reference).ToString("D8");
            if (txn.Approved && txn.Purchase != null) txn.Purchase.Refunded += txn.Amount;
            txn.Receipt = new[]
            {
                "CUSTOMER COPY", txn.TxnType.ToUpperInvariant(), "AUD " + txn.Amount.ToString("0.00", CultureInfo.InvariantCulture),
                "REF " + txn.TxnRef, "TERMINAL REF " + txn.TerminalRef, txn.ResultText + " " + txn.ResultCode
            };
            txn.Complete = true;
        }

        private static XElement Final(WindcaveTxn txn, bool duplicate)
        {
            var lines = duplicate ? txn.Receipt.Append("DUPLICATE") : txn.Receipt;
            // The card type is always DEBIT and the date is this stub's local clock, whereas
            // Windcave reports the card that was actually presented and its own transaction time.
            return new XElement("Scr", new XElement("TxnType", txn.TxnType), new XElement("TxnRef", txn.TxnRef),
                new XElement("StatusId", 6), new XElement("TxnStatusId", 8), new XElement("Complete", 1),
                new XElement("DL1", txn.Approved ? "APPROVED" : "DECLINED"), new XElement("DL2", txn.ResultText),
                new XElement("RcptW", ReceiptWidth), new XElement("Rcpt", string.Concat(lines.Select(x => x.PadRight(ReceiptWidth).Substring(0, ReceiptWidth)))),
                new XElement("Result",
                    new XElement("AP", txn.Approved ? "1" : "0"), new XElement("RC", txn.ResultCode), new XElement("RT", txn.ResultText),
                    new XElement("CT", "DEBIT"), new XElement("TR", txn.TerminalRef), new XElement("AmtA", txn.Amount.ToString("0.00", CultureInfo.InvariantCulture)),
                    new XElement("AC", txn.Approved ? txn.TerminalRef.Substring(2) : ""), new XElement("DS", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
        }

        /// <summary>
        /// A complete answer with no transaction behind it.
        /// </summary>
        private static XElement NotDone(string txnType, string txnRef, string code, string text) =>
            new XElement("Scr", new XElement("TxnType", txnType), new XElement("TxnRef", txnRef), new XElement("Complete", 1),
                new XElement("DL1", text), new XElement("Result", new XElement("AP", "0"), new XElement("RC", code), new XElement("RT", text)));
    }
}
