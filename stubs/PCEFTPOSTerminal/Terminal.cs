// A plain stand-in for a Linkly card terminal on TCP/IP (a device), written for this project. It listens
// where the POS's PC-EFTPOS client (stubs/PCEFTPOS) connects and speaks that client's format: one JSON
// object a line, whose "Type" is the message's class name. For each purchase or refund it shows the
// prompts on its screen and asks its operator (or a test's own call) what happens to the card:
//   y  approved: Success, response code 00; the amount approved is the amount asked;
//   n  declined: not Success, response code 05 (the POS shows it as an error and leaves the payment open);
//   s  approved subject to signature: it shows "SIGNATURE OK?" and waits for the POS's key, then
//      SignAccepted approves (08) and SignDeclined declines (not Success, 08: the POS records it failed).
// The POS's OkCancel key while it waits for the card cancels: not Success, response code CN.
// Each transaction and its receipt are kept by TxnRef for GetLastTransaction and ReprintReceipt;
// a ReprintReceipt without OriginalTxnRef reprints the last receipt it gave.
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace PCEFTPOSTerminal
{
    public class Terminal
    {
        private readonly TcpListener listener;
        private readonly Func<string, CancellationToken, char> operatorAnswer;
        private readonly TextWriter screen;
        private readonly ConcurrentDictionary<string, JsonObject> transactions = new ConcurrentDictionary<string, JsonObject>();
        private readonly ConcurrentDictionary<TcpClient, bool> clients = new ConcurrentDictionary<TcpClient, bool>();
        private string lastTxnRef = "";

        /// <param name="port">0 takes a free port (see Port).</param>
        /// <param name="operatorAnswer">Given the prompt, answers 'y', 'n' or 's'; the token is cancelled when the POS cancels.</param>
        public Terminal(int port, Func<string, CancellationToken, char> operatorAnswer, TextWriter screen)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.operatorAnswer = operatorAnswer;
            this.screen = TextWriter.Synchronized(screen);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = await listener.AcceptTcpClientAsync(); }
                    catch (Exception) { return; }
                    clients[client] = true;
                    _ = Task.Run(() => Serve(client));
                }
            });
        }

        /// <summary>
        /// Stops listening and drops the POS connections, as a terminal switched off.
        /// </summary>
        public void Stop()
        {
            listener.Stop();
            foreach (var client in clients.Keys) client.Dispose();
        }

        private void Serve(TcpClient client)
        {
            screen.WriteLine("POS connected");
            // The POS's messages are read as they come, so a key reaches a transaction that waits.
            var messages = new BlockingCollection<JsonObject>();
            Task.Run(() =>
            {
                try
                {
                    string line;
                    using var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Trim().Length > 0) messages.Add(JsonNode.Parse(line).AsObject());
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
                messages.CompleteAdding();
            });
            try
            {
                using var writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                foreach (var request in messages.GetConsumingEnumerable())
                {
                    switch ((string)request["Type"])
                    {
                        case "EFTTransactionRequest": Transact(request, messages, writer); break;
                        case "EFTGetLastTransactionRequest": LastTransaction(request, writer); break;
                        case "EFTReprintReceiptRequest": Reprint(request, writer); break;
                        case "EFTSendKeyRequest": screen.WriteLine("Key " + request["Key"]); break;
                        default: screen.WriteLine("Unknown request " + request["Type"]); break;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
            clients.TryRemove(client, out _);
            client.Dispose();
            screen.WriteLine("POS disconnected");
        }

        private void Transact(JsonObject request, BlockingCollection<JsonObject> messages, StreamWriter writer)
        {
            string txnType = (string)request["TxnType"] ?? "PURCHASE";
            string txnRef = ((string)request["TxnRef"] ?? "").Trim();
            decimal amount = (decimal)request["AmtPurchase"];
            string asked = $"{txnType} AUD {amount.ToString("0.00", CultureInfo.InvariantCulture)}";
            Display(writer, "PRESENT CARD", asked);
            char answer = Answer($"{asked} REF {txnRef}: approve (y), decline (n) or ask for a signature (s)?", messages);

            bool success = answer == 'y';
            string code = success ? "00" : answer == 'c' ? "CN" : "05", text = success ? "APPROVED" : answer == 'c' ? "CANCELLED" : "DECLINED";
            if (answer == 's')
            {
                Display(writer, "SIGNATURE OK?", asked);
                string key = WaitForKey(messages, CancellationToken.None);
                success = key == "SignAccepted";
                code = "08";
                text = success ? "APPROVED" : "SIGNATURE DECLINED";
            }
            Display(writer, success ? "APPROVED" : "DECLINED", code);
            var receipt = new JsonArray("CARD TERMINAL", txnType, "REF " + txnRef, asked, "CARD DEBIT", text + " " + code, "");
            Send(writer, "EFTReceiptResponse", new JsonObject { ["Success"] = true, ["ResponseCode"] = "00", ["ReceiptText"] = receipt.DeepClone() });
            var result = new JsonObject
            {
                ["TxnType"] = txnType, ["TxnRef"] = txnRef, ["AmtPurchase"] = amount, ["AmtTip"] = 0m, ["CardType"] = "DEBIT", ["CardName"] = 0,
                ["Success"] = success, ["ResponseCode"] = code, ["ResponseText"] = text, ["ReceiptText"] = receipt
            };
            transactions[txnRef] = result;
            lastTxnRef = txnRef;
            Send(writer, "EFTTransactionResponse", (JsonObject)result.DeepClone());
        }

        /// <summary>
        /// The operator's answer, or 'c' when the POS's OkCancel key comes first.
        /// </summary>
        private char Answer(string prompt, BlockingCollection<JsonObject> messages)
        {
            var cancelled = new CancellationTokenSource();
            var answered = new CancellationTokenSource();
            var answer = Task.Run(() => { try { return operatorAnswer(prompt, cancelled.Token); } finally { answered.Cancel(); } });
            string key;
            while ((key = WaitForKey(messages, answered.Token)) != null)
            {
                if (key == "OkCancel")
                {
                    cancelled.Cancel();
                    return 'c';
                }
            }
            return answer.Result;
        }

        /// <summary>
        /// Reads the POS's messages until its key press; a key-less end of the connection (or of the wait) gives null.
        /// </summary>
        private string WaitForKey(BlockingCollection<JsonObject> messages, CancellationToken until)
        {
            try
            {
                foreach (var message in messages.GetConsumingEnumerable(until))
                {
                    if ((string)message["Type"] == "EFTSendKeyRequest")
                    {
                        screen.WriteLine("Key " + message["Key"]);
                        return (string)message["Key"];
                    }
                    screen.WriteLine("Busy, ignored " + message["Type"]);
                }
            }
            catch (OperationCanceledException) { }
            return null;
        }

        private void LastTransaction(JsonObject request, StreamWriter writer)
        {
            string txnRef = ((string)request["TxnRef"] ?? "").Trim();
            if (transactions.TryGetValue(txnRef, out var found))
            {
                var last = (JsonObject)found.DeepClone();
                last.Remove("ReceiptText");
                Send(writer, "EFTGetLastTransactionResponse", last);
            }
            else
            {
                Send(writer, "EFTGetLastTransactionResponse", new JsonObject { ["TxnRef"] = txnRef, ["Success"] = false, ["ResponseCode"] = "NF", ["ResponseText"] = "NO TRANSACTION" });
            }
        }

        private void Reprint(JsonObject request, StreamWriter writer)
        {
            string txnRef = ((string)request["OriginalTxnRef"] ?? "").Trim();
            if (txnRef.Length == 0) txnRef = lastTxnRef;
            bool found = transactions.TryGetValue(txnRef, out var transaction);
            screen.WriteLine(found ? "Reprint " + txnRef : "No receipt for " + txnRef);
            Send(writer, "EFTReprintReceiptResponse", new JsonObject
            {
                ["Success"] = found, ["ResponseCode"] = found ? "00" : "NF", ["ResponseText"] = found ? "REPRINT" : "NO RECEIPT", ["TxnRef"] = txnRef,
                ["ReceiptText"] = found ? transaction["ReceiptText"].DeepClone() : new JsonArray("")
            });
        }

        private void Display(StreamWriter writer, string line1, string line2)
        {
            screen.WriteLine($"[{line1}] {line2}");
            Send(writer, "EFTDisplayResponse", new JsonObject { ["Success"] = true, ["DisplayText"] = new JsonArray(line1, line2) });
        }

        private static void Send(StreamWriter writer, string type, JsonObject message)
        {
            message.Insert(0, "Type", type);
            writer.WriteLine(message.ToJsonString());
        }
    }
}
