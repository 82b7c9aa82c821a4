/*
 * Drives a Linkly cloud terminal for each POS machine in three stages. Pairing trades the stored
 * username, password and pair code for a secret. The secret buys a short-lived POS token, cached
 * per machine. Each purchase or refund then opens a new session, which a background task polls
 * until a result comes back. Static maps shared by every instance hold the cached tokens, the
 * session in flight for each machine and the last pairing and flow state, so later key presses and
 * cancels reach the right session. Each state change is stored in PariedMaps and, when a
 * connection id is given, pushed to that client; final results reach the observer as purchase or
 * refund completions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ninject;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Facade.Payment.EftSignalr;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Payment.Mx51
{
    /// <summary>
    /// Linkly cloud terminal service (the Mx51 terminal type). Pairing and POS tokens come from the
    /// Linkly auth server (LinklyAuthUrl); purchases, refunds, key presses, status and reprints go
    /// to a session of the Linkly POS server (LinklyPosUrl). The terminal's display, receipt and
    /// signature events are sent to the EFTPOS callback server (KiwiServiceUrl), where the till
    /// reads them; final results reach the observer. The secret of a paired machine is kept in
    /// EftMachinePair.SecretsEncKey.
    /// </summary>
    public class LinklyEftPosService : IEftPosService
    {
        /// <summary>
        /// One client for every instance and call, so the three-minute timeout caps every auth,
        /// session and poll request alike.
        /// </summary>
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromMinutes(3) };
        /// <summary>
        /// Keyed by machine id; the entry is dropped on pairing and on unpair, so the next call
        /// fetches a token with the current secret.
        /// </summary>
        private static readonly ConcurrentDictionary<string, LinklyTokenManager> tokens = new ConcurrentDictionary<string, LinklyTokenManager>();
        /// <summary>
        /// Machine id to the session of the transaction in flight; StartTransaction overwrites it,
        /// ReportResult removes it, and cancel and button presses read it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> currentSessions = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Latest pairing and flow state of each machine, keyed by machine id.
        /// </summary>
        public static ConcurrentDictionary<string, LinklyRespDTO> PariedMaps { get; } = new ConcurrentDictionary<string, LinklyRespDTO>();

        /// <summary>
        /// Set by AddObserver, which replaces any earlier one; SendInfo sends to clients only while
        /// this is set.
        /// </summary>
        private IResultObserver resultObserver;

        [Inject]
        public IChannelPaymentRecordRepository ChannelPaymentRecordRepository { get; set; }

        [Inject]
        public PrintFacade PrintFacade { get; set; }

        /// <summary>
        /// Without a registered observer (a status poll started from the HTTP API) results go to the
        /// SignalR activity facade, which stores them the same way.
        /// </summary>
        private IResultObserver Observer
        {
            // The fallback is resolved from the kernel on every read, not stored.
            get { return resultObserver ?? StaticUtility.Kernel.Get<SignalREftPosActivityFacade>(); }
        }

        public void AddObserver(IResultObserver resultObserver)
        {
            this.resultObserver = resultObserver;
        }

        public void Paired(string connectionId, EftMachinePair pairInfo)
        {
            // Reported before the network call, so the client sees Pairing while the auth server
            // answers.
            SetState(connectionId, pairInfo.MachineID, SpiFlow.Pairing, PairingStatus.PairedConnecting, "Pairing");
            try
            {
                var resp = Send(HttpMethod.Post, QuokkaStaticConfig.Settings.LinklyAuthUrl + "/v1/pairing/cloudpos",
                    new { username = pairInfo.Username, password = PlainPassword(pairInfo.Password), pairCode = pairInfo.PairCode }, null);
                // Any non-OK status gives a null secret and falls into the failure branch with the
                // response body as the message.
                var secret = resp.Item1 == HttpStatusCode.OK ? JsonConvert.DeserializeObject<LinklyTokenSecret>(resp.Item2) : null;
                if (secret == null || string.IsNullOrWhiteSpace(secret.Secret))
                {
                    SetState(connectionId, pairInfo.MachineID, SpiFlow.Idle, PairingStatus.PairedError, "Pairing failed: " + resp.Item2);
                    return;
                }
                pairInfo.SecretsEncKey = secret.Secret;
                if (string.IsNullOrWhiteSpace(pairInfo.LinklyPosId))
                {
                    // A new GUID only when the machine has no POS id yet, so a re-pair keeps the
                    // id it already has.
                    pairInfo.LinklyPosId = Guid.NewGuid().ToString();
                }
                var pairReq = EntityUtils.Mapper<EftMachinePair, EftPairReq>(pairInfo);
                pairReq.LinklySecret = secret.Secret;
                Observer.PairCompleted(pairReq);
                // Drops the cached token, which was bought with the old secret.
                tokens.TryRemove(pairInfo.MachineID, out _);
                SetState(connectionId, pairInfo.MachineID, SpiFlow.Idle, PairingStatus.PairedConnected, "Paired");
            }
            catch (Exception ex)
            {
                LogHelper.Error("Linkly pairing failed", ex);
                SetState(connectionId, pairInfo.MachineID, SpiFlow.Idle, PairingStatus.PairedError, ex.Message);
            }
        }

        /// <summary>
        /// Linkly cloud pairing has no code to confirm on the POS; the current state is reported.
        /// </summary>
        public void PairingConfirmCode(string connectionId, EftMachinePair pairInfo)
        {
            GetTerminalStatus(connectionId, pairInfo);
        }

        public void PairingCancel(string connectionId, EftMachinePair pairInfo)
        {
            // Cancelling leaves an already paired machine (one with a stored secret) reported as
            // connected rather than unpaired.
            SetState(connectionId, pairInfo.MachineID, SpiFlow.Idle,
                string.IsNullOrWhiteSpace(pairInfo.SecretsEncKey) ? PairingStatus.Unpaired : PairingStatus.PairedConnected, "Pairing cancelled");
        }

        public void Unpair(string connectionId, EftMachinePair posClient)
        {
            // The observer is told before the token is dropped; the state below uses a null
            // connection id, so the explicit message after it is the only one this client gets.
            Observer.UnpairCompleted(posClient.MachineID, posClient.Seq);
            tokens.TryRemove(posClient.MachineID, out _);
            SetState(null, posClient.MachineID, SpiFlow.Idle, PairingStatus.Unpaired, "Unpaired");
            Observer.SendMessageToClient(connectionId, EftMSGConst.MSG_UNPAIR_SUCCESS, JsonHelper.SerializeObject(ResponseMessage.BoolMessage(true, "Unpaired")));
        }

        public void GetTerminalStatus(string connectionId, EftMachinePair posClient)
        {
            // Answers Unpaired without any server call; a null pair is stored under the empty
            // machine key.
            if (posClient == null || string.IsNullOrWhiteSpace(posClient.SecretsEncKey))
            {
                SetState(connectionId, posClient?.MachineID ?? "", SpiFlow.Idle, PairingStatus.Unpaired, "Unpaired");
                return;
            }
            // A status check uses its own new session id; OK marks the machine connected, any
            // other status marks an error, with the response body as the message.
            var resp = SessionRequest(posClient, Guid.NewGuid().ToString(), "status?async=false", new { Merchant = "00", StatusType = "0" });
            SetState(connectionId, posClient.MachineID, SpiFlow.Idle,
                resp.Item1 == HttpStatusCode.OK ? PairingStatus.PairedConnected : PairingStatus.PairedError, resp.Item2);
        }

        public void GetTerminalConfiguration(string connectionId, EftMachinePair posClient)
        {
            // Unlike GetTerminalStatus there is no secret check, so an unpaired machine fails in
            // GetToken with a MessageException.
            var resp = SessionRequest(posClient, Guid.NewGuid().ToString(), "status?async=false", new { Merchant = "00", StatusType = "0" });
            Observer.SendMessageToClient(connectionId, resp.Item1 == HttpStatusCode.OK ? EftMSGConst.MSG_GET_PROFILE_SUCCESS : EftMSGConst.MSG_COMMON_ERROR, resp.Item2);
        }

        public void DoPurchase(string connectionId, EftPurchaseRequest purchaseRequest, EftMachinePair posClient)
        {
            posClient.PosRefId = purchaseRequest.PosRefId;
            // The session amount includes the tip, e.g. 1000 + 200 cents is sent as 1200, while
            // the analysis data carries AmountCent alone.
            StartTransaction(connectionId, posClient, "P", purchaseRequest.AmountCent + purchaseRequest.TipCent, purchaseRequest.PosRefOrderNo,
                new { OPR = "00001|sale001", AMT = purchaseRequest.AmountCent.ToString(), PCM = "0000" });
        }

        public void DoRefund(string connectionId, string posRefId, EftRefundReq req, EftMachinePair posClient)
        {
            posClient.PosRefId = posRefId;
            // The refund amount is made positive before conversion, and a refund sends no analysis
            // data.
            StartTransaction(connectionId, posClient, "R", DigitHelper.MoneyToCent(Math.Abs(req.Amount)), req.PosRefOrderNo, null);
        }

        /// <summary>
        /// Key 1 (yes) accepts the signature, key 2 (no) declines it.
        /// </summary>
        public void AcceptSignature(string connectionId, EftMachinePair posClient, EftSignReq req, bool accepted)
        {
            SendKey(posClient, req.SessionId, accepted ? "1" : "2");
        }

        public void CancelTransaction(string connectionId, EftMachinePair posClient)
        {
            // Nothing is sent when the machine has no transaction in flight.
            if (currentSessions.TryGetValue(posClient.MachineID, out var sessionId))
            {
                SendKey(posClient, sessionId, "0");
            }
        }

        public void DoReprintReceipt(string connectionId, EftReprintReceiptRequest reprintReceiptReq, EftMachinePair posClient)
        {
            var printed = GetReprintReceipt(posClient, reprintReceiptReq);
            Observer.SendMessageToClient(connectionId, EftMSGConst.MSG_REPRINT_FINISHED,
                JsonHelper.SerializeObject(ResponseMessage.BoolMessage(printed, printed ? "Reprinted" : "No receipt")));
        }

        public void ButtonRequest(string connectionId, EftMachinePair posClient, EftButtonReq req)
        {
            if (currentSessions.TryGetValue(posClient.MachineID, out var sessionId))
            {
                // The button value is passed to the terminal as the key, unchanged.
                SendKey(posClient, sessionId, req.ButtonVal);
            }
        }

        /// <summary>
        /// Asks the terminal for a copy of a transaction's receipt and prints it on the machine's
        /// receipt printer. False when the terminal returned no receipt.
        /// </summary>
        public bool GetReprintReceipt(EftMachinePair eftMachinePair, EftReprintReceiptRequest reprintReceiptReq)
        {
            // Missing options fall back to "0", "0" and "2"; the reprint runs in a fresh,
            // synchronous session.
            var resp = SessionRequest(eftMachinePair, Guid.NewGuid().ToString(), "reprintreceipt?async=false", new
            {
                Merchant = "00",
                ReceiptAutoPrint = reprintReceiptReq.ReceiptAutoPrint ?? "0",
                CutReceipt = reprintReceiptReq.CutReceipt ?? "0",
                ReprintType = reprintReceiptReq.ReprintType ?? "2",
                OriginalTxnRef = reprintReceiptReq.OriginalTxnRef
            });
            // A non-OK status or an absent receiptText gives null, which becomes empty text and a
            // false result.
            var lines = resp.Item1 == HttpStatusCode.OK ? JObject.Parse(resp.Item2).SelectToken("response.receiptText")?.ToObject<List<string>>() : null;
            var text = getTranscationMsg(lines);
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            // The request's machine id wins over the pair's; trailing newlines and spaces are
            // trimmed before printing.
            PrintFacade.PrintEftReceipt(reprintReceiptReq.MachineID ?? eftMachinePair.MachineID, reprintReceiptReq.Seq, text.TrimEnd('\r', '\n', ' '), true);
            return true;
        }

        /// <summary>
        /// The receipt or signature text the terminal sent, one line each; empty lines are dropped.
        /// </summary>
        public string getTranscationMsg(List<string> receiptText)
        {
            // Null gives an empty string, which callers treat as no receipt.
            if (receiptText == null)
            {
                return "";
            }
            var sb = new StringBuilder();
            // Lines ["A", "", "B"] give "A" and "B", each followed by a newline.
            foreach (var line in receiptText.Where(x => !string.IsNullOrEmpty(x)))
            {
                sb.AppendLine(line);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Polls a session until its transaction has a result (about three minutes at most) and
        /// reports that result to the observer.
        /// </summary>
        public void forEachTransStatus(string sessionId, EftMachinePair eftPair, string connectionId = null)
        {
            // 90 tries with a 2-second pause each allow about 180 seconds of waiting, plus the
            // time the requests themselves take.
            for (var i = 0; i < 90; i++)
            {
                var resp = Send(HttpMethod.Get, QuokkaStaticConfig.Settings.LinklyPosUrl + "/v1/sessions/" + sessionId + "/transaction", null, GetToken(eftPair));
                if (resp.Item1 == HttpStatusCode.OK)
                {
                    // An OK answer without a response object does not end the loop; polling goes
                    // on.
                    var result = JObject.Parse(resp.Item2).SelectToken("response")?.ToObject<LinklyTransactionResp>();
                    if (result != null)
                    {
                        // The HTTP status and session id are stored on the result before it is
                        // reported.
                        result.httpStatusCode = resp.Item1;
                        result.TranscationId = sessionId;
                        ReportResult(connectionId, eftPair, sessionId, result);
                        return;
                    }
                }
                else if (resp.Item1 == HttpStatusCode.NotFound || resp.Item1 == HttpStatusCode.Unauthorized)
                {
                    // NotFound and Unauthorized end polling at once; any other status is retried
                    // after the pause.
                    LogHelper.Info("Linkly session " + sessionId + " has no transaction: " + resp.Item1);
                    SendInfo(connectionId, EftMSGConst.MSG_UNKNOWN, resp.Item2);
                    return;
                }
                Thread.Sleep(2000);
            }
            // Reached only when all 90 tries pass without a result.
            SendInfo(connectionId, EftMSGConst.MSG_UNKNOWN, "No result for session " + sessionId);
        }

        private void StartTransaction(string connectionId, EftMachinePair posClient, string txnType, int amountCent, string txnRef, object purchaseAnalysisData)
        {
            var sessionId = Guid.NewGuid().ToString();
            // Recorded before the request is sent, so cancel and key presses can reach the session
            // while the terminal works.
            currentSessions[posClient.MachineID] = sessionId;
            RequestContext.SetValue(posClient.MerchantId, posClient.BranchId);
            // The payment record is looked up only when PosRefId parses as a long.
            var activity = long.TryParse(posClient.PosRefId, out var buzId) ? ChannelPaymentRecordRepository.GetById(buzId) : null;
            if (activity != null)
            {
                // The session id lets signature and display lookups find this payment record.
                activity.SessionId = sessionId;
                ChannelPaymentRecordRepository.UpdateById(activity, activity.BuzId.ToString());
            }
            // No connection id is given here, so this state is stored but not pushed.
            SetState(null, posClient.MachineID, SpiFlow.Transaction, PairingStatus.PairedConnected, txnRef);
            var resp = SessionRequest(posClient, sessionId, "transaction?async=true", new
            {
                Merchant = "00",
                TxnType = txnType,
                AmtPurchase = amountCent,
                TxnRef = txnRef,
                CurrencyCode = "AUD",
                CutReceipt = "0",
                ReceiptAutoPrint = "0",
                App = "00",
                PurchaseAnalysisData = purchaseAnalysisData
            });
            // Both OK and Accepted mean the asynchronous session started; on any other status no
            // polling begins.
            if (resp.Item1 != HttpStatusCode.OK && resp.Item1 != HttpStatusCode.Accepted)
            {
                SetState(null, posClient.MachineID, SpiFlow.Idle, PairingStatus.PairedError, resp.Item2);
                SendInfo(connectionId, EftMSGConst.MSG_ERROR_RESULT, resp.Item2);
                return;
            }
            // The client gets the session id, then polling runs on a thread-pool task so this call
            // returns at once.
            SendInfo(connectionId, EftMSGConst.MSG_PROCESS, sessionId);
            Task.Run(() => forEachTransStatus(sessionId, posClient, connectionId));
        }

        private void ReportResult(string connectionId, EftMachinePair pair, string sessionId, LinklyTransactionResp result)
        {
            // Set again on the polling task before the repository lookup below.
            RequestContext.SetValue(pair.MerchantId, pair.BranchId);
            // Finds the record through the session id that StartTransaction stored on it.
            var activity = ChannelPaymentRecordRepository.SelectPaymentActivityBySessionId(sessionId);
            var isRefund = result.TxnType == "R";
            // Surcharge is 0 when absent. For AmtPurchase 1050 and surcharge 50: BaseAmount 10.00,
            // Surcharge 0.50, TransactionAmount 10.50, or -10.50 for a refund.
            var surchargeCent = result.PurchaseAnalysisData?.surcharge ?? 0;
            // Lines of all receipts are joined into one text, used below as both the customer and
            // the merchant receipt.
            var receipt = getTranscationMsg(result.receipts?.SelectMany(x => x.receiptText ?? new List<string>()).ToList());
            var req = new EftTransactionActiveReq
            {
                BaseAmount = (result.AmtPurchase - surchargeCent) / 100m,
                TransactionAmount = (isRefund ? -result.AmtPurchase : result.AmtPurchase) / 100m,
                TipAmount = result.AmtTip / 100m,
                Surcharge = surchargeCent / 100m,
                CardType = result.CardType,
                Result = result.Success ? "APPROVED" : "FAIL",
                ResultText = result.ResponseCode + " " + result.ResponseText,
                TransactionId = activity != null ? activity.BuzId.ToString() : result.TxnRef,
                Channel = activity?.Channel,
                MachineID = pair.MachineID,
                EftEnvironment = pair.EftEnvironment,
                TransactionReference = result.RRN,
                EFTPOSType = EFTPOSTypeEnum.Linkly,
                IsRefund = isRefund,
                Seq = pair.Seq,
                CustomerReceipt = receipt,
                MerchantReceipt = receipt,
                PayStatus = result.Success ? PayActivityStatusEnum.Success : PayActivityStatusEnum.Fail
            };
            if (isRefund)
            {
                Observer.RefundCompleted(req);
            }
            else
            {
                Observer.PurchaseCompleted(req);
            }
            // Cleared only after the observer has the result, then the machine returns to idle.
            currentSessions.TryRemove(pair.MachineID, out _);
            SetState(null, pair.MachineID, SpiFlow.Idle, PairingStatus.PairedConnected, result.ResponseText);
            // Refunds get a success or fail message type; purchases always get
            // MSG_PURCHASE_FINISHED, with success carried in the body.
            SendInfo(connectionId, isRefund ? (result.Success ? EftMSGConst.MSG_REFUND_SUCCESS : EftMSGConst.MSG_REFUND_FAIL) : EftMSGConst.MSG_PURCHASE_FINISHED,
                JsonHelper.SerializeObject(ResponseMessage.BoolMessage(result.Success, result.ResponseText)));
        }

        private void SendKey(EftMachinePair posClient, string sessionId, string key)
        {
            // Nothing is sent without a session id.
            if (!string.IsNullOrWhiteSpace(sessionId))
            {
                SessionRequest(posClient, sessionId, "sendkey", new { Key = key, Data = "" });
            }
        }

        /// <summary>
        /// Posts one request to a session; terminal events go to the callback server.
        /// </summary>
        private Tuple<HttpStatusCode, string> SessionRequest(EftMachinePair pair, string sessionId, string action, object request)
        {
            // The callback placeholders are sent as written, with their double braces, since the
            // string is not interpolated.
            var body = new
            {
                Request = request,
                Notification = new { Uri = QuokkaStaticConfig.Settings.KiwiServiceUrl + "/api/vs/eft/callback/{{sessionid}}/{{type}}" }
            };
            // Each session call needs a token, so it can throw when the token is refused.
            return Send(HttpMethod.Post, QuokkaStaticConfig.Settings.LinklyPosUrl + "/v1/sessions/" + sessionId + "/" + action, body, GetToken(pair));
        }

        /// <summary>
        /// A POS token for the machine's secret, reused until a minute before it expires.
        /// </summary>
        private string GetToken(EftMachinePair pair)
        {
            // A cached token is used while its cut-off time is still ahead of the local clock.
            if (tokens.TryGetValue(pair.MachineID, out var cached) && cached.tokenInvaildTime > DateTime.Now)
            {
                return cached.token;
            }
            var resp = Send(HttpMethod.Post, QuokkaStaticConfig.Settings.LinklyAuthUrl + "/v1/tokens/cloudpos", new
            {
                secret = pair.SecretsEncKey,
                posName = "Ralvario POS",
                posVersion = VersionUtils.GetVersion(),
                posId = pair.LinklyPosId,
                posVendorId = pair.LinklyPosVendorId
            }, null);
            var token = resp.Item1 == HttpStatusCode.OK ? JsonConvert.DeserializeObject<LinklyToken>(resp.Item2) : null;
            if (token == null || string.IsNullOrWhiteSpace(token.token))
            {
                // The response body goes into the exception message.
                throw new MessageException("Linkly token refused: " + resp.Item2);
            }
            // The cut-off is 60 seconds early, e.g. expirySeconds 3600 gives 3540 seconds of
            // reuse; below 60 the token is already past its cut-off, so every call fetches again.
            tokens[pair.MachineID] = new LinklyTokenManager { token = token.token, tokenInvaildTime = DateTime.Now.AddSeconds(token.expirySeconds - 60) };
            return token.token;
        }

        /// <summary>
        /// Blocks on the async calls and returns the status and body for any HTTP status; timeouts
        /// and network failures surface as exceptions instead.
        /// </summary>
        private static Tuple<HttpStatusCode, string> Send(HttpMethod method, string url, object body, string token)
        {
            using (var request = new HttpRequestMessage(method, url))
            {
                if (body != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                }
                if (token != null)
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                }
                using (var response = http.SendAsync(request).GetAwaiter().GetResult())
                {
                    var text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    // Only the method, URL and status code are logged, not the body.
                    LogHelper.CustomInfo("eftinfo", method + " " + url + " -> " + (int)response.StatusCode);
                    return Tuple.Create(response.StatusCode, text);
                }
            }
        }

        /// <summary>
        /// Stored passwords are DES-encrypted (see LinklyMachinePairResp); a plain one is used as is.
        /// </summary>
        private static string PlainPassword(string password)
        {
            try
            {
                // Null or empty is returned unchanged; any decrypt failure falls back to the value
                // as given.
                return string.IsNullOrEmpty(password) ? password : DesHelper.DesDecrypt(password);
            }
            catch (Exception)
            {
                return password;
            }
        }

        private void SetState(string connectionId, string machineId, SpiFlow flow, PairingStatus status, string message)
        {
            var state = new LinklyRespDTO { ConnectionId = connectionId, FlowStatus = flow, PairingStatus = status, Message = message };
            // Each call replaces the machine's whole state; a null machine id is stored under the
            // empty key.
            PariedMaps[machineId ?? ""] = state;
            SendInfo(connectionId, EftMSGConst.MSG_PAIR_STATE_CHANGED, JsonHelper.SerializeObject(state));
        }

        private void SendInfo(string connectionId, string msgType, string message)
        {
            // Goes only to the observer set by AddObserver, never to the kernel fallback, and
            // nothing is sent without a connection id.
            if (connectionId != null && resultObserver != null)
            {
                resultObserver.SendMessageToClient(connectionId, msgType, message);
            }
        }
    }
}
