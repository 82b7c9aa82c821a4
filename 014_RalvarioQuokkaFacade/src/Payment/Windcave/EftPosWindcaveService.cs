/*
 * Runs purchases and refunds on a Windcave terminal for the facade. Each call builds an XML
 * request, sends it through the injected remote service, and passes every reply through
 * HandResponse. HandResponse pushes a display message to the client connection and, once the reply
 * is complete, reports the result to the observer or saves the receipt. When the first reply is
 * not complete, the caller's thread blocks while QueryTransactionStatus polls the status endpoint
 * once a second until a complete reply arrives. Resuming an existing reference first queries its
 * status and, if the terminal does not know it, calls the same method again as a new request.
 * AddObserver must be called before any transaction, because HandResponse dereferences the stored
 * observer.
 */
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ninject;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using System;
using System.Threading;
using System.Threading.Tasks;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Infrastructure.Common;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Order.Service.Domain;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using EftTransactionActiveReq = Ralvario.Quokka.Facade.Request.EftTransactionActiveReq;

namespace Ralvario.Quokka.Facade.Payment.Windcave
{
    public class EftPosWindcaveService : IEftPosWindcaveService, IEftPosService
    {
        /// <summary>
        /// Holds the single observer set by AddObserver, and a later call replaces it. HandResponse
        /// and SaveMerchantReceipt use it for every client message, reported result and stored
        /// receipt.
        /// </summary>
        private IResultObserver resultObserver;

        [Inject]
        public IWindcaveRemoteService WindcaveRemoteService { get; set; }

        [Inject]
        public IChannelPaymentRecordRepository ChannelPaymentRecordRepository { get; set; }

        #region private function

        /// <summary>
        /// The user and key attributes on the request root come straight from the pairing's
        /// username and password.
        /// </summary>
        private MerchantMeta GetMerchantMeta(EftMachinePair posClient)
        {
            return new MerchantMeta() { User = posClient.Username, Key = posClient.Password };
        }

        #endregion

        #region public function
        public void AddObserver(IResultObserver resultObserver)
        {
            this.resultObserver = resultObserver;
        }

        public void AcceptSignature(string connectionId, EftMachinePair posClient, EftSignReq req, bool accepted)
        {
        }

        /// <summary>
        /// Sends a UI button press with the terminal button's name and value, keyed by the
        /// transaction's PosRefId. The Success flag of the reply is read and thrown away, so
        /// nothing reaches the client from here.
        /// </summary>
        public void ButtonRequest(string connectionId, EftMachinePair posClient, EftButtonReq req)
        {
            ButtonRequest buttonReq = new ButtonRequest()
            { Station = posClient.StationId, TxnType = "UI", Name = req.ButtonName, Val = req.ButtonVal, TxnRef = req.PosRefId, UiType = "Bn" };
            _ = WindcaveRemoteService.ButtonPressed(buttonReq, GetMerchantMeta(posClient)).Success;
        }

        public void CancelTransaction(string connectionId, EftMachinePair posClient)
        {
        }

        public void DoPurchase(string connectionId, EftPurchaseRequest purchaseRequest, EftMachinePair posClient)
        {
            // HandResponse looks up the payment record by posClient.PosRefId, so it has to be set
            // before any reply is handled.
            posClient.PosRefId = purchaseRequest.PosRefId;//新的交易使用新的PosrefId
            MerchantMeta merchantMeta = GetMerchantMeta(posClient);
            // When IsNewRequest is false, a purchase is sent again only if the status query finds
            // no such reference on the terminal.
            if (purchaseRequest.IsNewRequest)
            {
                //交易状态为新交易，需要发起交易
                var transReq = new TransactionRequest()
                {
                    Station = posClient.StationId,
                    TxnType = "Purchase",
                    TxnRef = purchaseRequest.PosRefId,
                    Amount = ((decimal)(purchaseRequest.AmountCent + purchaseRequest.TipCent + purchaseRequest.SurchargeCent) / 100).ToString("#0.00"),
                    DeviceId = posClient.MachineID,
                    PosVersion = VersionUtils.GetVersion(),
                    MRef = purchaseRequest.PosRefOrderNo,
                };
                // The amount sent is amount plus tip plus surcharge in cents, converted to dollars
                // with two decimals. For example, 1000 + 150 + 25 cents gives 1175 / 100 =
                // "11.75", and the decimal cast keeps the cents in the division. The call returns
                // the terminal's first reply, which may not be final yet.
                FinalStatusResponse rsp = WindcaveRemoteService.Transaction(transReq, merchantMeta);

                // handle response
                HandResponse(connectionId, rsp, posClient);

                // An incomplete reply means the terminal is still working. Polling then blocks
                // this call until a complete status arrives, and every intermediate reply is also
                // shown through HandResponse.
                if (!rsp.TransactionIsComplete())
                {
                    //如果rsp不为complete，需要发起新的statusRequest查询
                    StatusRequest statusRequest = new StatusRequest()
                    {
                        Station = posClient.StationId,
                        TxnType = "Status",
                        TxnRef = purchaseRequest.PosRefId,
                    };
                    // Wait() makes DoPurchase synchronous. An exception thrown inside the polling
                    // task comes out here wrapped in an AggregateException.
                    QueryTransactionStatus(connectionId, statusRequest, merchantMeta, posClient).Wait();
                }
            }
            else
            {
                //如果是已有的单号，查询状态
                StatusRequest statusRequest = new StatusRequest()
                {
                    Station = posClient.StationId,
                    TxnType = "Status",
                    TxnRef = purchaseRequest.PosRefId,
                };
                var rsp = WindcaveRemoteService.QueryStatus(statusRequest, merchantMeta);
                // TransactionIsNotExist is true only for a complete reply whose result code is PJ.
                // That case, or a null reply, is treated as the terminal having no record of this
                // reference.
                if (rsp == null || rsp.TransactionIsNotExist())
                {
                    //如果当前单号不存在，则以相同的单号重新发起Purchase
                    purchaseRequest.IsNewRequest = true;
                    // This recursion goes only one level deep: IsNewRequest is now true, so the
                    // inner call takes the new-request branch with the same PosRefId and order
                    // number.
                    DoPurchase(connectionId, purchaseRequest, posClient);
                }
                else
                {
                    // A found reference is handled just like a fresh transaction reply: it is
                    // shown to the client and, if already complete, reported.
                    HandResponse(connectionId, rsp, posClient);

                    if (!rsp.TransactionIsComplete())
                    {
                        //如果rsp不为complete，需要发起新的statusRequest查询
                        QueryTransactionStatus(connectionId, statusRequest, merchantMeta, posClient).Wait();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors DoPurchase for refunds. It sends an unmatched refund, one with no original
        /// transaction reference, and uses posRefId both as the terminal reference and as the key
        /// HandResponse uses to find the payment record.
        /// </summary>
        public void DoRefund(string connectionId, string posRefId, EftRefundReq req, EftMachinePair posClient)
        {
            posClient.PosRefId = posRefId;
            MerchantMeta merchantMeta = GetMerchantMeta(posClient);

            if (req.IsNewRequest)
            {
                // req.Amount is formatted as it is with two decimals, so 12.5 becomes "12.50".
                // Unlike a purchase, there is no cents conversion and no tip or surcharge is
                // added.
                var transReq = new UnmatchedRefundRequest()
                {
                    Station = posClient.StationId,
                    TxnType = "Refund",
                    TxnRef = posRefId,
                    Amount = req.Amount.ToString("#0.00"),
                    DeviceId = posClient.MachineID,
                    PosVersion = VersionUtils.GetVersion(),
                    MRef = req.PosRefOrderNo,
                };
                FinalStatusResponse rsp = WindcaveRemoteService.UnmatchedRefund(transReq, merchantMeta);

                // handle response 
                HandResponse(connectionId, rsp, posClient);


                // The status request is built on every new refund, but the polling loop uses it
                // only when the first reply is incomplete.
                StatusRequest statusRequest = new StatusRequest()
                {
                    Station = posClient.StationId,
                    TxnType = "Status",
                    TxnRef = posRefId,
                };
                if (!rsp.TransactionIsComplete())
                {
                    QueryTransactionStatus(connectionId, statusRequest, merchantMeta, posClient).Wait();
                }
            }
            else
            {
                StatusRequest statusRequest = new StatusRequest()
                {
                    Station = posClient.StationId,
                    TxnType = "Status",
                    TxnRef = posRefId,
                };
                var rsp = WindcaveRemoteService.QueryStatus(statusRequest, merchantMeta);
                if (rsp == null || rsp.TransactionIsNotExist())
                {
                    // Setting IsNewRequest on the caller's request object makes the recursive call
                    // send the refund, and the flag stays true on that object afterwards.
                    req.IsNewRequest = true;
                    DoRefund(connectionId, posRefId, req, posClient);
                }
                else
                {

                    HandResponse(connectionId, rsp, posClient);
                    if (!rsp.TransactionIsComplete())
                    {
                        //如果rsp不为complete，需要发起新的statusRequest查询
                        QueryTransactionStatus(connectionId, statusRequest, merchantMeta, posClient).Wait();
                    }
                }
            }
        }


        /// <summary>
        /// Turns one terminal reply into one client message and, when the reply is complete, into a
        /// reported result or a saved receipt. It runs for the first reply and for every poll, so
        /// the client sees each intermediate prompt.
        /// </summary>
        private void HandResponse(string connectionId, FinalStatusResponse response, EftMachinePair posClient)
        {

            // The event name is COMMON_INFO for progress, MSG_TRAN_FINISHED once the reply is
            // complete, and MSG_BUTTON when an incomplete reply carries button label B1 or B2.
            string eventName = "COMMON_INFO";

            LogHelper.Debug("HandResponse:" + Newtonsoft.Json.JsonConvert.SerializeObject(response));


            var msg = EntityUtils.Mapper<FinalStatusResponse, MessageResp>(response);
            // When the terminal fills only the first display line, it is copied to the second. For
            // example, DL1 "PRESENT CARD" with an empty DL2 leaves both lines set to "PRESENT
            // CARD".
            if (string.IsNullOrWhiteSpace(msg.DL2) && !string.IsNullOrWhiteSpace(msg.DL1))
            {
                msg.DL2 = msg.DL1;
            }

            // Approved is 1 only when the reply is complete, has a Result, and that Result's AP is
            // "1"; an incomplete reply always gets 0.
            msg.Approved = response.TransactionIsApproved() ? 1 : 0;

            if (response.TransactionIsComplete())
            {
                eventName = "MSG_TRAN_FINISHED";
                // Default texts fill only empty lines, so text supplied by the terminal is kept.
                if (string.IsNullOrWhiteSpace(msg.DL1))
                {
                    if (msg.Approved != 1)
                        msg.DL1 = "Fail";
                    else
                        msg.DL1 = "Success";
                }
                if (string.IsNullOrWhiteSpace(msg.DL2))
                {
                    if (msg.Approved != 1)
                        msg.DL2 = "Operation failed";
                    else
                        msg.DL2 = "Operation successful";
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(response.B1) || !string.IsNullOrWhiteSpace(response.B2))
                {
                    //output a button
                    eventName = "MSG_BUTTON";

                }
            }

            #region notify observer for other system
            // Results are reported only for complete replies. Incomplete ones may still carry a
            // receipt, which the else branch below saves.
            if (response.TransactionIsComplete())
            {
                // Sets merchant and branch on the request context before the repository lookup and
                // the observer calls that follow. The lookup is keyed by posClient.PosRefId, which
                // DoPurchase and DoRefund set.
                RequestContext.SetValue(posClient.MerchantId, posClient.BranchId);
                var chanelPaymentActivity = this.ChannelPaymentRecordRepository.GetById(posClient.PosRefId);
                if (chanelPaymentActivity != null)
                {
                    // Tips and surcharge are folded into both amounts, and their own fields are
                    // set to zero. For example, record values 10.00, 1.50 and 0.25 give 11.75 for
                    // both BaseAmount and TransactionAmount.
                    var eftResult = new EftTransactionActiveReq
                    {
                        BaseAmount = chanelPaymentActivity.Amount + chanelPaymentActivity.Tips + chanelPaymentActivity.Surcharge,
                        TransactionAmount = chanelPaymentActivity.Amount + chanelPaymentActivity.Tips + chanelPaymentActivity.Surcharge,
                        TipAmount = 0,
                        Surcharge = 0,
                        CardType = response.Result?.CT,
                        Result = response.Result?.RC,
                        ResultText = response.Result?.RT,
                        TransactionId = response.TxnRef,
                        MachineID = posClient.MachineID,
                        EftEnvironment = posClient.EftEnvironment,
                        TransactionReference = response.Result?.TR,
                        EFTPOSType = EFTPOSTypeEnum.Windcave,
                        IsRefund = false,
                        Seq = posClient.Seq
                    };

                    // A negative stored amount marks a refund. This flag, not the kind of request
                    // that was sent, decides whether RefundCompleted or PurchaseCompleted is
                    // called.
                    if (chanelPaymentActivity.Amount < 0)
                    {
                        eftResult.IsRefund = true;
                    }

                    eftResult.Channel = chanelPaymentActivity.Channel;
                    if (response.TransactionIsApproved())
                    {
                        eftResult.CustomerReceipt = response.GetFomartRcpt();
                        eftResult.PayStatus = PayActivityStatusEnum.Success;
                        // The merchant copy is the customer receipt with the CUSTOMER COPY heading
                        // swapped for MERCHANT COPY, or an empty string when there is no receipt.
                        eftResult.MerchantReceipt = eftResult.CustomerReceipt != null ? eftResult.CustomerReceipt.Replace("CUSTOMER COPY", "MERCHANT COPY") : "";
                        eftResult.Result = "APPROVED";


                    }
                    else
                    {
                        eftResult.CustomerReceipt = response.GetFomartRcpt();
                        eftResult.PayStatus = PayActivityStatusEnum.Fail;
                        eftResult.MerchantReceipt = eftResult.CustomerReceipt != null ? eftResult.CustomerReceipt.Replace("CUSTOMER COPY", "MERCHANT COPY") : "";
                        eftResult.Result = "FAIL";
                        // On a decline, the terminal's response code replaces the response text.
                        eftResult.ResultText = response.Result?.RC;//decline
                    }

                    if (eftResult.IsRefund)
                    {
                        resultObserver.RefundCompleted(eftResult);
                    }
                    else
                    {
                        resultObserver.PurchaseCompleted(eftResult);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(response.Rcpt))
                {
                    // With no payment record found, the receipt is still saved, keyed by the
                    // reply's TxnRef.
                    SaveMerchantReceipt(response.GetFomartRcpt(), response.TxnRef, posClient);
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(msg.DL1) && string.IsNullOrWhiteSpace(msg.DL2))
                    {
                        msg.DL1 = "Exception";
                        msg.DL1 = "Can not find the transaction,id:" + posClient.PosRefId;
                    }
                    // With neither a record nor a receipt, the reply and the pairing identifiers
                    // are logged for tracing.
                    LogHelper.Debug(JsonHelper.SerializeObject(response, true));
                    LogHelper.Debug(JsonHelper.SerializeObject(new { posClient.PosRefId, posClient.MachineID, posClient.StationId, posClient.MerchantId, posClient.BranchId }, true));
                }
            }
            else
            {
                // Incomplete replies can carry receipts too. SaveMerchantReceipt skips a receipt
                // identical to the last one saved, so repeated polls do not store it again.
                if (!string.IsNullOrWhiteSpace(response.Rcpt))
                {
                    SaveMerchantReceipt(response.GetFomartRcpt(), response.TxnRef, posClient);
                }
            }
            #endregion

            string data = JsonHelper.SerializeObject(msg, true);
            // Every reply ends in exactly one client message, whichever branch was taken above.
            resultObserver.SendMessageToClient(connectionId, eventName, data);
        }

        /// <summary>
        /// Returns true only when a non-blank receipt differs from the last receipt saved for the
        /// same transaction id, and so gets saved. For example, two polls with the same receipt
        /// text save it once, and the second call returns false.
        /// </summary>
        private bool SaveMerchantReceipt(string receipt, string transactionId, EftMachinePair posClient)
        {
            if (!string.IsNullOrWhiteSpace(receipt))
            {
                // SignatureRequired is set when the receipt text contains "SIGN" followed by a
                // space.
                EftMerReceipt eftMerchantReceipt = new EftMerReceipt()
                {
                    EFTPOSType = EFTPOSTypeEnum.Windcave,
                    MerchantReceipt = receipt,
                    MachineID = posClient.MachineID,
                    TransactionId = transactionId,
                    CreateAt = DateUtils.LocalTime,
                    SignatureRequired = receipt.Contains("SIGN ")
                };
                RequestContext.SetValue(posClient.MerchantId, posClient.BranchId);
                var merchantReceipt = resultObserver.GetLastMerchantRecept(transactionId);
                // The comparison uses the exact receipt text, so any change in the text makes it a
                // new receipt.
                if (merchantReceipt != null && merchantReceipt.MerchantReceipt == eftMerchantReceipt.MerchantReceipt)
                {
                    return false;
                }
                resultObserver.SaveMerchantRecept(eftMerchantReceipt);
                return true;
            }
            return false;
        }

        public void DoReprintReceipt(string connectionId, EftReprintReceiptRequest reprintReceiptReq, EftMachinePair posClient)
        {
        }

        public void GetTerminalConfiguration(string connectionId, EftMachinePair posClient)
        {
        }

        public void GetTerminalStatus(string connectionId, EftMachinePair posClient)
        {
        }

        public void Paired(string connectionId, EftMachinePair pairInfo)
        {
        }

        public void PairingCancel(string connectionId, EftMachinePair pairInfo)
        {
        }

        public void PairingConfirmCode(string connectionId, EftMachinePair pairInfo)
        {
        }

        public void Unpair(string connectionId, EftMachinePair posClient)
        {
        } 
        #endregion

        #region private method
        //轮询 
        private async Task QueryTransactionStatus(string connectionId, StatusRequest statusRequest, MerchantMeta merchantMeta, EftMachinePair posClient)
        {
            // Runs the poll on a thread-pool thread. Every caller waits on the returned task, so
            // the calling thread stays blocked for the whole poll.
            await Task.Run(() =>
            {
                // Starts with a non-null placeholder; the first pass replaces it before the loop
                // condition is checked.
                var rsp = new FinalStatusResponse { };
                //循环查询
                do
                {
                    // Waits one second before every query, including the first, so a transaction
                    // that takes five seconds needs about five polls. The loop has no limit on the
                    // number of polls.
                    Thread.Sleep(1000);
                    rsp = WindcaveRemoteService.QueryStatus(statusRequest, merchantMeta);
                    // A null reply is skipped and polling goes on. A non-null one goes to
                    // HandResponse, including the final complete reply that ends the loop.
                    if (rsp != null)
                    {
                        HandResponse(connectionId, rsp, posClient);
                    }
                }
                while (rsp == null || !rsp.TransactionIsComplete());
            });
        }
        #endregion
    }

    /// <summary>
    /// The payload serialized to JSON for client messages. EntityUtils.Mapper fills it from the
    /// terminal reply, and HandResponse then sets Approved and the default display lines.
    /// </summary>
    public class MessageResp
    {
        public string Message { get; set; }
        public string Rcpt { get; set; }
        public int Complete { get; set; }
        public int Approved { get; set; }

        public string DL1 { get; set; }
        public string DL2 { get; set; }
        public string B1 { get; set; }
        public string B2 { get; set; }
    }

}
