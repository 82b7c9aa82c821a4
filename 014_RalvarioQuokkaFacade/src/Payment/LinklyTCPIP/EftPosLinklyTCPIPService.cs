/*
 * Drives a Linkly EFTPOS terminal over TCP/IP through one EFT client object and reports progress
 * and outcomes to an IResultObserver. DoPurchase and DoRefund build an EFTTransactionRequest and
 * hand it to DoTransaction on a background task. DoTransaction writes the request and reads
 * responses in a loop: display text and receipts are relayed or stored while the loop continues,
 * and the final transaction response goes to HandleFinishedPurchase or HandleFinishedRefund. Those
 * handlers fetch the receipt again from the terminal, look up the payment channel, pass a
 * completion record to the observer and message the client. AddObserver must be called before any
 * transaction, because several paths use the observer without a null check.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.PCEFTPOS;
using Newtonsoft.Json;
using Ralvario.Quokka.Common.PCEFTPOS.Model;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common;
using Ninject;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Facade.Dtos.LinklyTCPIP;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Facade.Payment.EftSignalr;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Facade.Print;

namespace Ralvario.Quokka.Facade.Payment.LinklyTCPIP
{
    public class EftPosLinklyTCPIPService : IEftPosLinklyTCPIPService, IEftPosService
    {
        /// <summary>
        /// Receives client messages, stored receipts and completion records. AddObserver replaces
        /// it rather than adding to it, so only the last observer set is used.
        /// </summary>
        private IResultObserver resultObserver;
        /// <summary>
        /// Every write and read in this class goes through this one client. The receipt lookups in
        /// the completion handlers therefore read from the same response stream that
        /// DoTransaction's loop reads.
        /// </summary>
        private IEFTClientIPAsync _eft = EFTClientIPAsync.Instance();

        [Inject]
        public IEftMachinePairService EftMachinePairService { set; get; }

        [Inject]
        public IEftMerReceiptService EftMerReceiptService { set; get; }

        /// <summary>
        /// Queried by posClient.PosRefId in both completion handlers to copy the payment channel
        /// onto the completion record.
        /// </summary>
        [Inject]
        public IChannelPaymentRecordRepository ChannelPaymentRecordRepository { set; get; }

        [Inject]
        public PrintFacade PrintFacade { set; get; }

        public void AddObserver(IResultObserver resultObserver)
        {
            this.resultObserver = resultObserver;
        }

        /// <summary>
        /// Returns true only when the client reports a successful connect. Any exception is logged
        /// with its HResult and message and turned into false, so callers never see it.
        /// </summary>
        public async Task<bool> Connect(string ip, int port)
        {
            try
            {
                if (await _eft.ConnectAsync(ip, port, true))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                LogHelper.Info(e.HResult.ToString(), e.Message);
            }
            return false;
        }

        #region======do transaction=====
        /// <summary>
        /// start the transaction then Analyse the response whether the request was sent to poked, then listen the rest response
        /// </summary>
        /// <param name="connectionId"></param>
        /// <param name="request"></param>
        /// <param name="posClient"></param>
        public async Task<bool> DoTransaction(string connectionId, EFTTransactionRequest request, EftMachinePair posClient)
        {
            bool _requestInProgress = false;
            // Not assigned anywhere below, so the method returns false on every path. Outcomes
            // reach the client only through the observer.
            bool result = false;

            try
            {
                // The write's bool result is not checked. If CheckConnect cannot reconnect it
                // throws MessageException, and the general catch below turns that into a client
                // message.
                await WriteRequest(request, posClient);
                _requestInProgress = true;
                // The loop keeps reading while _requestInProgress is true. Only a response that is
                // neither null, nor display text, nor a receipt clears it.
                do
                {
                    // Each read waits up to five minutes. A null response is logged and reported,
                    // then the loop simply reads again.
                    var response = await this.ReadResponse<EFTTransactionRequest>();
                    if (response == null)
                    {
                        LogHelper.Info("Unable to process " + request.ToString() + ". Stream is busy.", "DoTransaction");
                        ConsoleWriteLine(connectionId, "Unable to process " + request.ToString() + ". Stream is busy.", "COMMON_INFO");

                    }
                    else
                    if (response is EFTDisplayResponse)
                    {
                        // Only the first display line is inspected and relayed. A line containing
                        // SIGNATURE goes out as MSG_SIGN for an MPOS machine and as
                        // MSG_SIGN_AT_COUNTER for any other machine type; all other text goes out
                        // as MSG_COMMON_INFO.
                        if ((response as EFTDisplayResponse).DisplayText[0].Contains("SIGNATURE"))
                        {
                            if (posClient.MachineType != Common.Enums.MachineTypeEnum.MPOS)
                            {
                                ConsoleWriteLine(connectionId, (response as EFTDisplayResponse).DisplayText[0], EftMSGConst.MSG_SIGN_AT_COUNTER);
                            }
                            else
                            {
                                ConsoleWriteLine(connectionId, (response as EFTDisplayResponse).DisplayText[0], EftMSGConst.MSG_SIGN);
                            }
                        }
                        else
                        {
                            ConsoleWriteLine(connectionId, (response as EFTDisplayResponse).DisplayText[0], EftMSGConst.MSG_COMMON_INFO);
                        }

                    }
                    else if (response is EFTReceiptResponse || response is EFTReprintReceiptResponse)
                    {
                        // Receipts do not end the loop. Blank lines are dropped, the rest are
                        // joined with newlines, and the text is stored as the merchant receipt
                        // under the request's TxnRef, which the completion handlers later check
                        // for.
                        var merchantReceipt = response is EFTReceiptResponse ? (response as EFTReceiptResponse).ReceiptText : (response as EFTReprintReceiptResponse).ReceiptText;
                        var sbr = new StringBuilder();
                        foreach (var m in merchantReceipt)
                        {
                            if (m.Length > 0)
                            {
                                sbr.AppendLine(m);
                            }
                        }
                        LogHelper.Info("linkly do transaction get receipt:" + sbr.ToString(), "DoTransaction");
                        SaveMerchantReceipt(sbr.ToString(), request.TxnRef, posClient);

                    }
                    else
                    {
                        // Any other response ends the loop. Only an EFTTransactionResponse of type
                        // PURCHASE or REFUND is handled; anything else is just followed by the
                        // done log.
                        _requestInProgress = false;
                        //constructing a valid lastTranDTO
                        if (response is EFTTransactionResponse)
                        {
                            var resp = EntityUtils.Mapper<EFTTransactionResponse, LinklyTcpIpTransactionDTO>(response as EFTTransactionResponse);
                            LogHelper.Info("linkly do transaction get result:" + resp.ResponseText, "DoTransaction");

                            resp.TxnRef = resp.TxnRef.Trim();//TxnRef must with - 
                            if (((response as EFTTransactionResponse)).TxnType == TransactionType.PURCHASE)
                            {
                                HandleFinishedPurchase(connectionId, posClient, resp);
                            }
                            else if (((response as EFTTransactionResponse)).TxnType == TransactionType.REFUND)
                            {
                                HandleFinishedRefund(connectionId, posClient, resp);
                            }

                        }
                    }
                } while (_requestInProgress);

                if (!_requestInProgress)
                {
                    LogHelper.Info("Request: " + request.ToString() + " done!", "DoTransaction");
                }
            }
            catch (TaskCanceledException) //Timeout
            {
                ConsoleWriteLine(connectionId, "EFT-Client Timeout", EftMSGConst.MSG_COMMON_INFO);
            }
            catch (Exception e)
            {
                LogHelper.Error("DoTransaction Error", e);
                ConsoleWriteLine(connectionId, e.Message, EftMSGConst.MSG_COMMON_INFO);
            }

            return result;
        }
        #endregion
        #region======tool methods
        /// <summary>
        /// Reconnects only when the client is disconnected and the pair has a non-empty
        /// EftPosAddress with AutoAddress set. If it is disconnected and cannot reconnect, it
        /// throws MessageException(CLIENT_DISCONNECT); otherwise it returns true.
        /// </summary>
        private async Task<bool> CheckConnect(EftMachinePair posClient)
        {
            if (!_eft.IsConnected)
            {
                var ipConn = false;
                if (posClient != null && !string.IsNullOrEmpty(posClient.EftPosAddress) && posClient.AutoAddress)
                {
                    ipConn = await _eft.ConnectAsync(posClient.EftPosAddress, posClient.EftPort, false);
                }
                if (!ipConn)
                {
                    throw new MessageException(QuokkaMessageType.CLIENT_DISCONNECT);
                }
            }
            return true;
        }

        private async Task<bool> WriteRequest(EFTRequest request, EftMachinePair posClient)
        {
            // CheckConnect either returns true or throws, so a failed connect reaches the caller
            // as a MessageException rather than as a false result.
            if (!CheckConnect(posClient).Result)
            {
                LogHelper.Info("Unable to connect " + request.ToString(), "WriteRequest");
                return false;
            }

            return await _eft.WriteRequestAsync(request);
        }
        /// <summary>
        /// The type argument does not shape the read: whatever response arrives next on the stream
        /// is returned. Callers cast it or test its type.
        /// </summary>
        private async Task<EFTResponse> ReadResponse<T>()
        {
            //set receipt timeout to be 5 minutes
            var longTimeOut = new TimeSpan(0, 5, 0);
            // A new token source is created for each read, so the five-minute limit applies to
            // each response separately rather than to a whole transaction.
            var cancelTokenSource = new CancellationTokenSource(longTimeOut);
            var CancelToken = cancelTokenSource.Token;
            return await _eft.ReadResponseAsync(CancelToken);

        }
        /// <summary>
        /// One write followed by exactly one read. The next response on the stream is taken as the
        /// answer, as the reprint and get-last-transaction lookups expect.
        /// </summary>
        private async Task<EFTResponse> SendRequest<T>(EFTRequest request, EftMachinePair posClient)
        {
            await WriteRequest(request, posClient);
            return await this.ReadResponse<T>();
        }
        /// <summary>
        /// Each message goes out as a successful BoolMessage, with msg run through string.Format
        /// with args; only msgType tells the client what it means. Does nothing when no observer is
        /// set.
        /// </summary>
        private void ConsoleWriteLine(string ConnectionId, string msg, string msgType = EftMSGConst.MSG_COMMON_INFO, params string[] args)
        {
            if (resultObserver != null)
            {
                resultObserver.SendMessageToClient(ConnectionId, msgType, JsonHelper.SerializeObject(ResponseMessage.BoolMessage(true, string.Format(msg, args))));
            }
        }
        /// <summary>
        /// Sends a key press to the EFT client
        /// </summary>
        /// <returns>Void - no result</returns>
        public async Task SendKey(EFTPOSKey option, string data = "")
        {
            // Any write failure is rethrown as a MessageException carrying only the original
            // exception's message.
            try
            {
                await _eft.WriteRequestAsync(new EFTSendKeyRequest
                {
                    Data = data,
                    Key = option
                });

            }
            catch (Exception ex)
            {
                throw new MessageException(ex.Message);
            }
        }
        #endregion

        public void Paired(string connectionId, EftMachinePair pairInfo)
        {
            throw new NotImplementedException();
        }

        public void PairingConfirmCode(string connectionId, EftMachinePair pairInfo)
        {
            throw new NotImplementedException();
        }

        public void PairingCancel(string connectionId, EftMachinePair pairInfo)
        {
            throw new NotImplementedException();
        }

        public void Unpair(string connectionId, EftMachinePair posClient)
        {
            throw new NotImplementedException();
        }

        public void GetTerminalStatus(string connectionId, EftMachinePair posClient)
        {

        }

        public void GetTerminalConfiguration(string connectionId, EftMachinePair posClient)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns at once. The work runs in a Task.Run task that nothing awaits, and DoTransaction
        /// inside it is not awaited either, so results reach the client only through observer
        /// messages.
        /// </summary>
        public void DoPurchase(string connectionId, EftPurchaseRequest purchaseRequest, EftMachinePair posClient)
        {
            LogHelper.Info("DoPurchase start,sessionId :" + purchaseRequest.SessionId, "DoPurchase");
            var task = Task.Run(() =>
            {
                //create the transaction request
                var request = new EFTTransactionRequest
                {
                    TxnType = TransactionType.PURCHASE,
                    AmtPurchase = DigitHelper.MoneyCentToDollar(purchaseRequest.AmountCent) + DigitHelper.MoneyCentToDollar(purchaseRequest.TipCent),
                    EnableTip = true,
                    TxnRef = purchaseRequest.PosRefOrderNo, //use posRefOrderNo as unique Identifier
                    CurrencyCode = "AUD",
                    CutReceipt = ReceiptCutModeType.NO_CUT,
                    ReceiptAutoPrint = ReceiptPrintModeType.PRINT
                };
                // The AMT tag carries the raw AmountCent without the tip, while AmtPurchase above
                // is amount plus tip converted to dollars. For AmountCent 1250 and TipCent 150 the
                // tag is "1250".
                request.PurchaseAnalysisData.Add(new PadTag("OPR", $"00001|sale001"));
                request.PurchaseAnalysisData.Add(new PadTag("AMT", $"{purchaseRequest.AmountCent}"));
                request.PurchaseAnalysisData.Add(new PadTag("PCM", $"0000"));
                // Stored on the shared pair object so that HandleFinishedPurchase can find the
                // ChannelPaymentRecord by this id.
                posClient.PosRefId = purchaseRequest.PosRefId;
                // A repeated request first asks the terminal for its last transaction under this
                // PosRefOrderNo. Only when that record exists, succeeded and has response code
                // "00" is the purchase completed from it without charging again; anything else
                // starts a fresh purchase.
                if (purchaseRequest.IsNewRequest == true)
                {
                    LogHelper.Info("DoPurchase   is new request,sessionId :" + purchaseRequest.SessionId, "DoPurchase");
                    DoTransaction(connectionId, request, posClient);
                }
                else
                {
                    LogHelper.Info("DoPurchase   is not new request,sessionId :" + purchaseRequest.SessionId, "DoPurchase");
                    var lastTranDTO = GetLastTransactionAsync(purchaseRequest.PosRefOrderNo, posClient);
                    if (lastTranDTO == null || !lastTranDTO.Success || lastTranDTO.ResponseCode != "00")
                    {
                        DoTransaction(connectionId, request, posClient);
                    }
                    else
                    {
                        //handle success
                        lastTranDTO.TxnRef = lastTranDTO.TxnRef.Trim();//TxnRef must with - 
                        HandleFinishedPurchase(connectionId, posClient, lastTranDTO);

                    }

                }

            });
        }

        /// <summary>
        /// Same fire-and-forget shape as DoPurchase. Unlike a purchase, req.Amount goes into
        /// AmtPurchase unchanged and no receipt print mode is set. The transactionId argument
        /// becomes PosRefId for the channel lookup.
        /// </summary>
        public void DoRefund(string connectionId, string transactionId, EftRefundReq req, EftMachinePair posClient)
        {
            LogHelper.Info("DoRefund start,sessionId :" + req.SessionId, "DoRefund");
            var task = Task.Run(() =>
            {
                //create the transaction request
                var request = new EFTTransactionRequest
                {
                    TxnType = TransactionType.REFUND,
                    AmtPurchase = req.Amount,
                    EnableTip = true,
                    TxnRef = req.PosRefOrderNo, //use posRefOrderNo as unique Identifier
                    CurrencyCode = "AUD",
                    CutReceipt = ReceiptCutModeType.NO_CUT,
                };
                posClient.PosRefId = transactionId;

                DoTransaction(connectionId, request, posClient);

            });

        }

        public void AcceptSignature(string connectionId, EftMachinePair posClient, EftSignReq req, bool accepted)
        {

            // accepted maps to SignAccepted and false to SignDeclined. The SendKey task is not
            // awaited, so this returns before the key is written.
            EFTPOSKey option = accepted ? EFTPOSKey.SignAccepted : EFTPOSKey.SignDeclined;
            SendKey(option);
        }


        public void CancelTransaction(string connectionId, EftMachinePair posClient)
        {
            // The terminal ends the transaction in progress; its result comes to DoTransaction's loop.
            SendKey(EFTPOSKey.OkCancel).Wait();
        }

        public void DoReprintReceipt(string connectionId, EftReprintReceiptRequest reprintReceiptReq, EftMachinePair posClient)
        {
            // Without OriginalTxnRef the terminal reprints the last receipt it gave; the copy is
            // printed as a reprint and not stored.
            var response = SendRequest<EFTReprintReceiptResponse>(new EFTReprintReceiptRequest { CutReceipt = ReceiptCutModeType.CUT, ReceiptAutoPrint = ReceiptPrintModeType.PRINT, OriginalTxnRef = reprintReceiptReq.OriginalTxnRef }, posClient).Result as EFTReprintReceiptResponse;
            // A response of another type makes the as-cast null, which is reported as "No
            // receipt". Before printing on this machine and sequence, blank lines are dropped and
            // trailing CR, LF and spaces are trimmed.
            var printed = response != null && response.Success;
            if (printed)
            {
                PrintFacade.PrintEftReceipt(posClient.MachineID, posClient.Seq, string.Join(Environment.NewLine, response.ReceiptText.Where(m => m.Length > 0)).TrimEnd('\r', '\n', ' '), true);
            }
            // The client always receives MSG_REPRINT_FINISHED, with the printed flag as the
            // message's success value.
            resultObserver.SendMessageToClient(connectionId, EftMSGConst.MSG_REPRINT_FINISHED, JsonHelper.SerializeObject(ResponseMessage.BoolMessage(printed, printed ? "Reprinted" : "No receipt")));
        }

        /// <summary>
        /// Blocks on the response despite its name. It accepts either a get-last-transaction
        /// response or a plain transaction response. Null or any other type gives null, which
        /// DoPurchase treats as a reason to run a new purchase.
        /// </summary>
        public LinklyTcpIpTransactionDTO GetLastTransactionAsync(string PosRefOrderNo, EftMachinePair posClient)
        {
            var response = SendRequest<EFTGetLastTransactionResponse>(new EFTGetLastTransactionRequest(PosRefOrderNo), posClient);
            LinklyTcpIpTransactionDTO lastTran = null;
            if (response.Result != null)
            {
                if (response.Result is EFTGetLastTransactionResponse)
                {
                    lastTran = EntityUtils.Mapper<EFTGetLastTransactionResponse, LinklyTcpIpTransactionDTO>(response.Result as EFTGetLastTransactionResponse);
                }
                else if (response.Result is EFTTransactionResponse)
                {
                    lastTran = EntityUtils.Mapper<EFTTransactionResponse, LinklyTcpIpTransactionDTO>(response.Result as EFTTransactionResponse);
                }
            }
            return lastTran;
        }

        /// <summary>
        /// Blank or whitespace-only text is not stored. receipt is the newline-joined text from
        /// DoTransaction, and transactionId is the request's TxnRef.
        /// </summary>
        private void SaveMerchantReceipt(string receipt, string transactionId, EftMachinePair posClient)
        {
            //save the merRecept                    
            if (!string.IsNullOrWhiteSpace(receipt))
            {
                // SignatureRequired is set only when the text contains "SIGN:_".
                var merchantReceipt = new EftMerReceipt()
                {
                    EFTPOSType = Common.Enums.EFTPOSTypeEnum.Linkly,
                    MerchantReceipt = receipt,
                    MachineID = posClient.MachineID,
                    TransactionId = transactionId, //this is the EFT request TxnID
                    CreateAt = DateUtils.LocalTime,
                    SignatureRequired = receipt.Contains("SIGN:_"),
                    Seq = posClient.Seq
                };

                // The terminal's merchant and branch are put into RequestContext before the
                // observer stores the receipt, as the completion handlers also do before their
                // repository and observer calls.
                RequestContext.SetValue(posClient.MerchantId, posClient.BranchId);
                resultObserver.SaveMerchantRecept(merchantReceipt);
            }
        }
        /// <summary>
        /// Builds the completion record from the terminal result. Base and transaction amount are
        /// both AmtPurchase, TransactionReference joins CardType and CardName, and Channel comes
        /// from the payment record under posClient.PosRefId when one exists.
        /// </summary>
        private void HandleFinishedPurchase(string connectionId, EftMachinePair posClient, LinklyTcpIpTransactionDTO resp)
        {
            if (resp == null)
            {
                return;
            }
            var tran = new EftTransactionActiveReq()
            {
                BaseAmount = resp.AmtPurchase,
                TransactionAmount = resp.AmtPurchase,
                TipAmount = resp.AmtTip,
                CardType = resp.CardType,
                Result = resp.Success ? "APPROVED" : "FAIL",
                ResultText = resp.ResponseCode + " " + resp.ResponseText,
                TransactionId = resp.TxnRef,
                MachineID = posClient.MachineID,
                EftEnvironment = posClient.EftEnvironment,
                TransactionReference = resp.CardType + resp.CardName.ToString(),
                EFTPOSType = Common.Enums.EFTPOSTypeEnum.Linkly,
                IsRefund = false,
                Seq = posClient.Seq
            };
            RequestContext.SetValue(posClient.MerchantId, posClient.BranchId);
            var payRecord = ChannelPaymentRecordRepository.GetById(posClient.PosRefId);
            if (payRecord != null)
            {
                tran.Channel = payRecord.Channel;
            }

            //EnrichReceipt
            var lastReceipt = GetLastReceipt(resp.TxnRef, posClient);
            // GetLastReceipt sends a reprint request and reads its reply on the same stream. On
            // success its text always becomes the customer receipt.
            if (lastReceipt != null && lastReceipt.Success)
            {
                LogHelper.Info("linkly handle finished purchase resp:" + JsonConvert.SerializeObject(resp), "HandleFinishedPurchase");
                if (EftMerReceiptService.GetEftMerReceiptByTransId(resp.TxnRef) == null)
                {
                    //if the EMR return null , then set merchantReceipt in tran table;otherwise,it will appended to EMR
                    tran.MerchantReceipt = lastReceipt.GetReceiptText();
                }
                tran.CustomerReceipt = lastReceipt.GetReceiptText();

            }
            var sb = new StringBuilder();
            if (resp.Success)
            {
                tran.PayStatus = PayActivityStatusEnum.Success;
                resultObserver.PurchaseCompleted(tran);
                var result = ResponseMessage.BoolMessage(true, "Payment Successfull");
                resultObserver.SendMessageToClient(connectionId, EftMSGConst.MSG_PURCHASE_FINISHED, JsonHelper.SerializeObject(result));
            }
            else
            {
                // A failure whose response code is neither "00" nor "08" only sends
                // MSG_ERROR_RESULT with the response text, and no Fail record reaches
                // PurchaseCompleted. A failure with "00" or "08" is recorded as Fail and reported
                // as declined.
                if (resp.ResponseCode != "00" && resp.ResponseCode != "08")
                {
                    ConsoleWriteLine(connectionId, resp.ResponseText, EftMSGConst.MSG_ERROR_RESULT);
                }
                else
                {
                    sb.AppendLine("# TRANSACTION DECLINED  :(");
                    sb.AppendLine($"# Error Detail: {resp.ResponseText})");
                    tran.PayStatus = PayActivityStatusEnum.Fail;
                    resultObserver.PurchaseCompleted(tran);
                    ConsoleWriteLine(connectionId, sb.ToString(), EftMSGConst.MSG_COMMON_INFO);
                }
            }
        }
        /// <summary>
        /// Mirrors HandleFinishedPurchase with the sign flipped: for AmtPurchase 20.00 the record
        /// has BaseAmount 20.00 and TransactionAmount -20.00. resp must be non-null here. Every
        /// unsuccessful result is recorded as Fail, whatever its response code.
        /// </summary>
        private void HandleFinishedRefund(string connectionId, EftMachinePair posClient, LinklyTcpIpTransactionDTO resp)
        {
            var tran = new EftTransactionActiveReq()
            {
                BaseAmount = resp.AmtPurchase,
                TransactionAmount = -resp.AmtPurchase,
                TipAmount = resp.AmtTip,
                CardType = resp.CardType,
                Result = resp.Success ? "APPROVED" : "FAIL",
                ResultText = resp.ResponseCode + " " + resp.ResponseText,
                TransactionId = resp.TxnRef,
                MachineID = posClient.MachineID,
                EftEnvironment = posClient.EftEnvironment,
                TransactionReference = resp.CardType + resp.CardName.ToString(),
                EFTPOSType = Common.Enums.EFTPOSTypeEnum.Linkly,
                IsRefund = true,
                Seq = posClient.Seq
            };
            var receiptReq = new EftReprintReceiptRequest();
            receiptReq.ReprintType = "2";
            receiptReq.ReceiptAutoPrint = "0";
            RequestContext.SetValue(posClient.MerchantId, posClient.BranchId);
            var payRecord = ChannelPaymentRecordRepository.GetById(posClient.PosRefId);
            if (payRecord != null)
            {
                tran.Channel = payRecord.Channel;
            }

            //EnrichReceipt
            var lastReceipt = GetLastReceipt(resp.TxnRef, posClient);
            if (lastReceipt != null && lastReceipt.Success)
            {
                if (EftMerReceiptService.GetEftMerReceiptByTransId(resp.TxnRef) == null)
                {
                    //if the EMR return null , then set merchantReceipt in tran table;otherwise,it will appended to EMR
                    tran.MerchantReceipt = lastReceipt.GetReceiptText();
                }
                tran.CustomerReceipt = lastReceipt.GetReceiptText();

            }
            var sb = new StringBuilder();
            // On success the client gets MSG_REFUND_SUCCESS. On failure RefundCompleted still
            // receives the Fail record before the declined text is sent.
            if (resp.Success)
            {
                tran.PayStatus = PayActivityStatusEnum.Success;
                resultObserver.RefundCompleted(tran);
                var result = ResponseMessage.BoolMessage(true, "Payment Successfull");
                resultObserver.SendMessageToClient(connectionId, EftMSGConst.MSG_REFUND_SUCCESS, JsonHelper.SerializeObject(result));
            }
            else
            {
                sb.AppendLine("# REFUND DECLINED  :(");
                sb.AppendLine($"# Error Detail: {resp.ResponseText})");
                tran.PayStatus = PayActivityStatusEnum.Fail;
                resultObserver.RefundCompleted(tran);
                ConsoleWriteLine(connectionId, sb.ToString(), EftMSGConst.MSG_COMMON_INFO);
            }
        }
        /// <summary>
        /// get reprint receipt with posRefOrderNo
        /// </summary>
        /// <param name="posRefOrderNo"></param>
        /// <param name="posClient"></param>
        /// <returns></returns>
        public LinklyTcpIpLastReceiptDTO GetLastReceipt(string posRefOrderNo, EftMachinePair posClient)
        {
            // Asks the terminal to reprint, cut and print the receipt for this TxnRef, blocking on
            // one write and one read. A response of any type is mapped to the DTO, so callers
            // check Success before using the text.
            var newEftReprintRequest = new EFTReprintReceiptRequest { CutReceipt = ReceiptCutModeType.CUT, ReceiptAutoPrint = ReceiptPrintModeType.PRINT, OriginalTxnRef = posRefOrderNo };
            var response = SendRequest<EFTReprintReceiptResponse>(newEftReprintRequest, posClient);
            LinklyTcpIpLastReceiptDTO receipt = null;
            if (response != null && response.Result != null)
            {
                receipt = EntityUtils.Mapper<EFTResponse, LinklyTcpIpLastReceiptDTO>(response.Result);
            }
            return receipt;
        }

        public void ButtonRequest(string connectionId, EftMachinePair posClient, EftButtonReq req)
        {
        }
    }
}
