/*
 * Records and reacts to EFTPOS terminal activity. It looks up and saves terminal pairings, stores
 * purchase, refund, override and settlement results, and saves, prints and reprints merchant and
 * customer receipts. It also answers Linkly and Windcave status and reprint queries. Purchase,
 * refund and override results all reach SaveTransactionComplete, which matches the result to a
 * channel payment record, passes it to ChannelPaymentFacade.NotifyPayComplete, stores the
 * transaction, saves the merchant receipt, decides whether to print the customer copy and may open
 * the cash drawer. Print decisions read the cached profile root on each call, so a profile change
 * applies to the next transaction without any reset here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Service;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Order.Service.Domain;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Entity;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Domain.Service;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Facade.Payment.Windcave;
using Ralvario.Quokka.Facade.Payment.LinklyTCPIP;

namespace Ralvario.Quokka.Facade.Payment
{
    /// <summary>
    /// Keeps no state of its own beyond the injected services; each method works only through them
    /// and its arguments.
    /// </summary>
    public class EftActivityFacade
    {

        /// <summary>
        /// Ninject fills these properties after construction, so an instance made with new has them
        /// all null and every method would fail on its first service call.
        /// </summary>
        [Ninject.Inject]
        public IEftMachinePairService EftMachinePairService { get; set; }
        [Ninject.InjectAttribute]
        public IEftSettlementService EftSettlementService { get; set; }
        [Ninject.InjectAttribute]
        public IEftMerReceiptService EftMerReceiptService { get; set; }
        [Ninject.InjectAttribute]
        public ChannelPaymentFacade ChannelPaymentFacade { get; set; }

        [Ninject.InjectAttribute]
        public IChannelPaymentRecordRepository ChannelPaymentRecordRepository { get; set; }
        [Ninject.InjectAttribute]
        public IEftTransactionActiveService EftTransactionActiveService { get; set; }
        [Ninject.InjectAttribute]
        public IProfileService ProfileService { get; set; }


        #region Linkly

        [Ninject.InjectAttribute]
        public IEftPosCallbackService EftPosCallbackService { get; set; }


        [Ninject.InjectAttribute]
        public LinklyEftPosService LinklyEftPosService { get; set; }

        [Ninject.InjectAttribute]
        public PrintFacade PrintFacade { get; set; }

        [Ninject.InjectAttribute]
        public IMachineService MachineService { get; set; }


        #endregion


        [Ninject.InjectAttribute]
        public EftPosLinklyTCPIPService EftPosLinklyTCPIPService { get; set; }


        [Ninject.InjectAttribute]
        public IWindcaveRemoteService WindcaveRemoteService { get; set; }

        /// <summary>
        /// 获取机器配对信息
        /// </summary>
        public virtual MachinePairBaseResp GetMachinePairResp(string machineID, int seq)
        {
            // The pair is looked up with the same seq that picks the EFTPOS type below, so slot 2
            // pairs are read with the slot 2 terminal type.
            var pair = EftMachinePairService.GetPairByMachineIDAndSeq(machineID, seq);
            // Only the QA environment marks the terminal as not real; every other environment
            // passes true to the assembler.
            var isRealEftOpt = true;
            if (StaticConfig.Environment == RunEnvironmentTypeEnum.QA)
            {
                isRealEftOpt = false;
            }
            var profileRoot = ProfileService.GetProfileRootCache();
            var machine = MachineService.GetById(machineID);
            var eftposType = profileRoot.GeneralInfo.LinkEFTPOSType;
            // Only seq 2 reads LinkEFTPOSType2. Seq 1, and any other value such as 3, falls back
            // to LinkEFTPOSType.
            if (seq == 2)
            {
                eftposType = profileRoot.GeneralInfo.LinkEFTPOSType2;
            }
            // Each branch differs only in the response type given to the assembler.
            // WestpacQuickWire and FiservEPX share WestpacMachineResp, and Mx51 is answered with
            // LinklyMachinePairResp.
            if (eftposType == EFTPOSTypeEnum.WestpacQuickWire || eftposType == EFTPOSTypeEnum.FiservEPX)
            {
                return new EftMachineRespAssembler<WestpacMachineResp>()
                    .Convert(machineID, isRealEftOpt, eftposType, pair, machine.MachineType);
            }
            if (eftposType == EFTPOSTypeEnum.Tyro)
            {
                return new EftMachineRespAssembler<TyroMachinePairResp>()
                    .Convert(machineID, isRealEftOpt, eftposType, pair, machine.MachineType);
            }
            if (eftposType == EFTPOSTypeEnum.Mx51)
            {
                return new EftMachineRespAssembler<LinklyMachinePairResp>()
                    .Convert(machineID, isRealEftOpt, eftposType, pair, machine.MachineType);
            }
            if (eftposType == EFTPOSTypeEnum.LinklyTCPIP)
            {
                return new EftMachineRespAssembler<LinklyTCPIPMachinePairResp>()
                    .Convert(machineID, isRealEftOpt, eftposType, pair, machine.MachineType);
            }
            if (eftposType == EFTPOSTypeEnum.Windcave)
            {
                return new EftMachineRespAssembler<WindcaveMachinePairResp>()
                    .Convert(machineID, isRealEftOpt, eftposType, pair, machine.MachineType);
            }
            if (eftposType == EFTPOSTypeEnum.WorldlinePaySDK)
            {
                return new EftMachineRespAssembler<WorldlineMachineResp>()
                    .Convert(machineID, isRealEftOpt, eftposType, pair, machine.MachineType);
            }
            if (eftposType == EFTPOSTypeEnum.FiservCloudPOS)
            {
                return new EftMachineRespAssembler<FiserveMachineResp>()
                    .Convert(machineID, isRealEftOpt, eftposType, pair, machine.MachineType);
            }

            // A cash drawer has no terminal to pair, so callers get null here, the same as for any
            // type not matched above.
            if (eftposType == EFTPOSTypeEnum.CashInDrawer)
            {
                return null;
            }
            if (eftposType == EFTPOSTypeEnum.SmartPayClassic)
            {
                return new EftMachineRespAssembler<SmartPayMachineResp>()
                    .Convert(machineID, isRealEftOpt, eftposType, pair, machine.MachineType);
            }
            if (eftposType == EFTPOSTypeEnum.AdyenTerminalApi)
            {
                return new EftMachineRespAssembler<AdyenMachineResp>()
                    .Convert(machineID, isRealEftOpt, eftposType, pair, machine.MachineType);
            }
            if (eftposType == EFTPOSTypeEnum.TyroTTP)
            {
                return new EftMachineRespAssembler<TyroTTPMachineResp>()
                    .Convert(machineID, isRealEftOpt, eftposType, pair, machine.MachineType);
            }
            return null;
        }

        /// <summary>
        /// 配对成功
        /// </summary>
        public virtual void PairCompleted(EftPairReq eftPairReq)
        {
            // Fields are copied from the request onto the stored pair entity by name.
            // TryEFTConnectAsync also comes through here once a TCP connection succeeds.
            var pair = Ralvario.Infrastructure.Common.Utilities.EntityUtils.Mapper<EftPairReq, EftMachinePair>(eftPairReq);
            EftMachinePairService.SavePairInfo(pair);
            LogHelper.Info(string.Format("EFTPOS:save Pair info.machineid:{0},serialNumber:{1}", eftPairReq.MachineID, eftPairReq.SerialNumber));
        }


        /// <summary>
        /// 去配对
        /// </summary>
        public virtual void UnpairCompleted(string machineID, int Seq)
        {
            // Unpairing is delegated for this machine and slot; only the machine id is logged.
            EftMachinePairService.UnpairCompleted(machineID, Seq);
            LogHelper.Info(string.Format("EFTPOS:Unpaired,machineid:{0}", machineID));
        }

        /// <summary>
        /// 支付完成
        /// </summary>
        public virtual void PurchaseCompleted(EftTransactionActiveReq req)
        {
            // Purchases and refunds take the same path; the log line is written only if
            // TransactionComplete returns without throwing.
            TransactionComplete(req);
            LogHelper.Info(string.Format("EFTPOS:Purcharse,machineid:{0},transactionId:{1}", req.MachineID, req.TransactionId));
        }


        /// <summary>
        /// 退款完成
        /// </summary>
        public virtual void RefundCompleted(EftTransactionActiveReq req)
        {
            TransactionComplete(req);
            LogHelper.Info(string.Format("EFTPOS:Refund,machineid:{0},transactionId:{1}", req.MachineID, req.TransactionId));
        }


        /// <summary>
        /// Lets an operator settle a payment by hand. It returns silently when the payment record
        /// is missing or already Success or Fail, so a finished payment can't be overridden twice.
        /// </summary>
        public void OverrideTransaction(EftTransOverrideReq req)
        {
            var payActivity = this.ChannelPaymentRecordRepository.GetById(req.TransactionId);
            if (payActivity == null
                || payActivity.Status == PayActivityStatusEnum.Success
                || payActivity.Status == PayActivityStatusEnum.Fail)
            {
                return;
            }

            var eftActivity = new EftTransactionActive()
            {
                TransactionId = req.TransactionId,
                MachineID = req.MachineId,
                OrderNo = payActivity.OrderNo,
                TransactionAmount = payActivity.Amount,
                BaseAmount = payActivity.Amount,
                Surcharge = payActivity.Surcharge,
                TipAmount = payActivity.Tips,
                CustomerReceipt = "",
                EftEnvironment = req.EftEnvironment,
                EFTPOSType = req.EFTPOSType,
                IsRefund = payActivity.Amount < 0,
                CardType = "NOT-SET",
                CreateAt = DateUtils.LocalTime,
                ResultText = "override,machineId:" + req.MachineId
            };
            // IsSuccess alone picks the outcome: Success with result OverrideAsPaid, or Fail with
            // result Failed.
            if (req.IsSuccess)
            {
                eftActivity.PayStatus = PayActivityStatusEnum.Success;
                eftActivity.Result = "OverrideAsPaid";
            }
            else
            {
                eftActivity.PayStatus = PayActivityStatusEnum.Fail;
                eftActivity.Result = "Failed";
            }
            // No merchant receipt is passed, so none is saved or printed. A negative amount can
            // still open the cash drawer.
            SaveTransactionComplete(eftActivity, null);
        }

        public virtual EftTransactionActive GetEftTransactionData(EftTransactionActiveReq req)
        {
            // Returns the stored transaction for this id as the service gives it, with no mapping.
            return EftTransactionActiveService.GetTransactionData(req.TransactionId);
        }

        /// <summary>
        /// 交易完成
        /// </summary>
        public virtual void TransactionComplete(EftTransactionActiveReq req)
        {
            // Pay status is worked out from the terminal type and its raw result text, overwriting
            // any status the caller sent. It is set before mapping so the entity carries it.
            req.PayStatus = ChannelPayResponseConverter.GetEftPayStatus(req.EFTPOSType, req.Result);
            var eftTransactionActive = EntityUtils.Mapper<EftTransactionActiveReq, EftTransactionActive>(req);
            // A merchant receipt is built only when the request has non-blank receipt text.
            // Machine and Seq are copied so a later print goes to that same machine and slot.
            EftMerReceipt receipt = null;
            if (!string.IsNullOrWhiteSpace(req.MerchantReceipt))
            {
                receipt = new EftMerReceipt()
                {
                    EFTPOSType = req.EFTPOSType,
                    MerchantReceipt = req.MerchantReceipt,
                    MachineID = req.MachineID,
                    TransactionId = req.TransactionId,
                    CreateAt = DateUtils.LocalTime,
                    Seq = req.Seq
                };
            }

            SaveTransactionComplete(eftTransactionActive, receipt);

        }


        /// <summary>
        /// Matches the transaction to its channel payment record by one of two id forms. A purely
        /// numeric id such as "1024" is read as GetById(1024). An id such as "ORD77_3" is split on
        /// underscores, and its first two parts go to SelectPaymentActivityByIDNo with the
        /// transaction's Channel. Any other id leaves the record null before NotifyPayComplete.
        /// </summary>
        private void SaveTransactionComplete(EftTransactionActive eftTransactionActive,
            EftMerReceipt eftMerReceipt)
        {
            ChannelPaymentActivity channelPaymentActivity = null;

            if (long.TryParse(eftTransactionActive.TransactionId, out long transactionId))
            {
                channelPaymentActivity = this.ChannelPaymentRecordRepository.GetById(transactionId);
            }
            else if (eftTransactionActive.TransactionId.Contains("_"))
            {
                var ar = eftTransactionActive.TransactionId.Split('_');
                channelPaymentActivity = this.ChannelPaymentRecordRepository
                    .SelectPaymentActivityByIDNo(ar[0], eftTransactionActive.Channel, ar[1]);
            }

            //支付补偿
            channelPaymentActivity = this.ChannelPaymentFacade.NotifyPayComplete(
                channelPaymentActivity, eftTransactionActive);

            // Everything below runs only when NotifyPayComplete hands back a record. When it
            // returns null, the transaction isn't stored, no receipt is saved or printed and no
            // drawer opens.
            if (channelPaymentActivity != null)
            {
                #region 解析交易结果回转参数

                // The order number is taken from the payment record before storing, so the saved
                // transaction links to the order whatever the terminal sent.
                eftTransactionActive.OrderNo = channelPaymentActivity.OrderNo;
                EftTransactionActiveService.TransactionComplete(eftTransactionActive);

                #endregion

                #region 商户联

                // Saving the merchant receipt may print it too, depending on the profile rules in
                // SaveMerchantRecept.
                if (eftMerReceipt != null)
                {
                    SaveMerchantRecept(eftMerReceipt);
                }

                #endregion

                #region 客户联

                // Declined payments print a customer copy only when PrintDeclinedCopy is on. All
                // other statuses print unless NotPrintCustomerCopy is set. The status read is the
                // record's status after NotifyPayComplete, not the terminal's.
                var isPrintCustomerCopy = false;
                var profileRoot = ProfileService.GetProfileRootCache();
                if (channelPaymentActivity.Status == PayActivityStatusEnum.Fail)
                {
                    if (profileRoot.SysPaymentOption.PrintDeclinedCopy)
                    {
                        isPrintCustomerCopy = true;
                    }
                }
                else
                {
                    if (!profileRoot.SysPaymentOption.NotPrintCustomerCopy)
                    {
                        isPrintCustomerCopy = true;
                    }
                }

                if (isPrintCustomerCopy && !string.IsNullOrWhiteSpace(eftTransactionActive.CustomerReceipt))
                {
                    // The copy prints from here only for terminal-linked devices whose transaction
                    // says it needs printing.
                    if (channelPaymentActivity.LinkToDevice == LinkToDeviceEnum.Terminal && eftTransactionActive.IsNeedPrint())
                    {
                        // Only refunds (negative record amount) or non-successful results print
                        // here. A successful positive purchase prints no customer copy on this
                        // path.
                        if (channelPaymentActivity.Amount < 0 || eftTransactionActive.PayStatus != PayActivityStatusEnum.Success)
                        {
                            // A successful Tyro refund reprints the whole order as an initial job,
                            // synchronously from the server, instead of printing the terminal's
                            // receipt text.
                            if (eftTransactionActive.EFTPOSType == EFTPOSTypeEnum.Tyro && eftTransactionActive.IsRefund && eftTransactionActive.PayStatus == PayActivityStatusEnum.Success)
                            {
                                this.PrintFacade.OrderPrint(new OrderPrintReq
                                {
                                    JobKind = PrintJobKindEnum.Initial,
                                    OrderNo = channelPaymentActivity.OrderNo,
                                    MachineID = channelPaymentActivity.MachineID,
                                    PrintAll = true
                                }, PrintInvokeTypeEnum.ServerSynchronization);
                            }
                            else
                            {
                                // Trailing carriage returns, line feeds and spaces are trimmed, as
                                // on every receipt print in this class, so no blank lines are fed
                                // after the text.
                                PrintFacade.PrintEftReceipt(eftTransactionActive.MachineID, eftTransactionActive.Seq,
                                    eftTransactionActive.CustomerReceipt.TrimEnd('\r', '\n', ' '));
                            }
                        }
                    }
                }
                #endregion

                #region 开启钱箱

                // A negative amount means money goes back, so the drawer opens unless the profile
                // limits it to cash payments. Any error is logged and swallowed, so a drawer fault
                // doesn't undo the transaction already stored.
                if (channelPaymentActivity.Amount < 0)
                {
                    try
                    {
                        if (!profileRoot.GeneralInfo.OnlyOpenDrawerForCashPayment)
                        {
                            this.PrintFacade.OpenDrawerByConfigInBackEnd(new OpenDrawerReq
                            {
                                MachineID = channelPaymentActivity.MachineID,
                                OpName = channelPaymentActivity.OpName,
                                BusinessNo = channelPaymentActivity.OrderNo,
                                Reason = channelPaymentActivity.Notes,
                            });
                        }

                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(ex);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// EFTPOS 对账完成
        /// </summary>
        public virtual void SettlementComplete(EftSettlementReq req)
        {
            // Settlement results are only stored here; printing them is a separate call to
            // SettlementPrintComplete.
            var eftSettlement = Ralvario.Infrastructure.Common.Utilities.EntityUtils
                .Mapper<EftSettlementReq, EftSettlement>(req);

            EftSettlementService.Add(eftSettlement);
        }

        /// <summary>
        /// EFTPOS 对账打印完成
        /// </summary>
        public virtual void SettlementPrintComplete(EftSettlementPrintReq req)
        {
            // A blank settlement receipt prints nothing and raises no error.
            if (!string.IsNullOrWhiteSpace(req.MerchantReceipt))
            {
                PrintFacade.PrintEftReceipt(req.MachineID, req.Seq, req.MerchantReceipt.TrimEnd('\r', '\n', ' '));
            }
        }

        /// <summary>
        /// EFTPOS添加商户联
        /// </summary>
        public virtual void AddEftMerReceipt(EftMerReceiptReq req)
        {
            // Mapped receipts go through SaveMerchantRecept, which stamps the time and may print.
            var eftMerReceipt = Ralvario.Infrastructure.Common.Utilities.EntityUtils
                .Mapper<EftMerReceiptReq, EftMerReceipt>(req);
            SaveMerchantRecept(eftMerReceipt);
        }



        /// <summary>
        /// Stores a merchant receipt and decides whether to print it. Blank receipt text is ignored
        /// entirely. The TransactionId is trimmed before saving so later lookups by id, such as
        /// reprints and the daily list, match it.
        /// </summary>
        public void SaveMerchantRecept(EftMerReceipt eftMerReceipt)
        {
            if (!string.IsNullOrWhiteSpace(eftMerReceipt.MerchantReceipt))
            {
                eftMerReceipt.CreateAt = DateUtils.LocalTime;
                eftMerReceipt.TransactionId=eftMerReceipt.TransactionId.Trim();
                this.EftMerReceiptService.Add(eftMerReceipt);
                LogHelper.Info("save merchant receipt:" + eftMerReceipt.TransactionId + "  " + eftMerReceipt.MerchantReceipt);

                // The print flag starts true, and each later rule can override it.
                // PrintMerchantCopy is checked first, then the DECLINED text, then a kiosk
                // machine. For example, with PrintMerchantCopy off and PrintDeclinedCopy on, a
                // receipt containing DECLINED on a counter machine still prints.
                var isPrint = true;
                var profileRoot = ProfileService.GetProfileRootCache();
                //是否打印商户联
                if (!profileRoot.SysPaymentOption.PrintMerchantCopy)
                {
                    isPrint = false;
                }

                //是否打印拒绝凭条
                if (eftMerReceipt.MerchantReceipt.Contains("DECLINED"))
                {
                    // For declined receipts PrintDeclinedCopy decides alone, whatever
                    // PrintMerchantCopy said.
                    if (profileRoot.SysPaymentOption.PrintDeclinedCopy)
                    {
                        isPrint = true;
                    }
                    else
                    {
                        isPrint = false;
                    }
                }
                //Kiosk 不打印 
                var machine = this.MachineService.GetById(eftMerReceipt.MachineID);
                // An unknown machine id isn't treated as a kiosk, so the earlier decision stands.
                if (machine != null && machine.MachineType == MachineTypeEnum.Kiosk)
                {
                    isPrint = false;
                }

                if (isPrint)
                {
                    //不需要签名且非签名凭条时才打印
                    if (eftMerReceipt.EFTPOSType == EFTPOSTypeEnum.WestpacQuickWire)
                    {
                        // Westpac receipts that need a signature, or whose text carries the
                        // signature line, are saved but not printed.
                        if (!eftMerReceipt.SignatureRequired && (!eftMerReceipt.MerchantReceipt.Contains("SIGN:_______________")))
                        {
                            PrintFacade.PrintEftReceipt(eftMerReceipt.MachineID, eftMerReceipt.Seq, eftMerReceipt.MerchantReceipt.TrimEnd('\r', '\n', ' '));
                        }
                    }
                    else
                    {
                        PrintFacade.PrintEftReceipt(eftMerReceipt.MachineID, eftMerReceipt.Seq, eftMerReceipt.MerchantReceipt.TrimEnd('\r', '\n', ' '));
                    }
                }
            }
        }

        /// <summary>
        /// 按日期统分
        /// </summary>
        public IEnumerable<EftTransactionActiveResp> ListTransactionDataByDate(string machineId, DateTime theDate, int Seq)
        {
            // The time of day is dropped, so a 14:30 date covers midnight of that day up to
            // midnight of the next day.
            var data = EftTransactionActiveService.ListTransactionDataByTime(
                machineId, theDate.Date, theDate.Date.AddDays(1), Seq);

            var list = EntityUtils.MapperList<EftTransactionActive, EftTransactionActiveResp>(
                data);
            // Receipts are fetched in one query for the distinct transaction ids, then each row is
            // flagged. Rows without a non-blank receipt keep their default HasMerReceipt, and an
            // empty day skips the receipt query.
            if (data != null && data.Count() > 0)
            {
                var receipt = this.EftMerReceiptService.ListEftMerReceiptByTransIds(list.Select(x => x.TransactionId).Distinct());
                foreach (var active in list)
                {
                    if (receipt.Any(c => c.TransactionId == active.TransactionId && !string.IsNullOrWhiteSpace(c.MerchantReceipt)))
                    {
                        active.HasMerReceipt = true;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// type 0商户联，1客户联，2商户联+客户联
        /// </summary>
        public BooleanResult ReprintReceipt(string transactionId, int type)
        {
            //type 0商户联，1客户联，2商户联+客户联
            if (type == 0 || type == 2)
            {
                // Type 0 or 2 prints the stored merchant receipt, marked as a reprint. A missing
                // or blank receipt returns Not found before anything prints.
                var merchantReceptInfo = EftMerReceiptService.GetEftMerReceiptByTransId(transactionId);
                if (merchantReceptInfo == null || string.IsNullOrWhiteSpace(merchantReceptInfo.MerchantReceipt))
                {
                    return BooleanResult.Value(false, "Not found");
                }
                PrintFacade.PrintEftReceipt(merchantReceptInfo.MachineID, merchantReceptInfo.Seq, merchantReceptInfo.MerchantReceipt.TrimEnd('\r', '\n', ' '), reprint: true);
            }

            // For type 2 the merchant copy has already printed by this point, so Not found here
            // still leaves one copy printed. Only the first stored transaction is checked, even if
            // a later one has receipt text.
            if (type == 1 || type == 2)
            {
                var eftTransaction = EftTransactionActiveService.ListTransactionData(transactionId).FirstOrDefault();
                if (eftTransaction == null || string.IsNullOrWhiteSpace(eftTransaction.CustomerReceipt))
                {
                    return BooleanResult.Value(false, "Not found");
                }
                PrintFacade.PrintEftReceipt(eftTransaction.MachineID, eftTransaction.Seq, eftTransaction.CustomerReceipt.TrimEnd('\r', '\n', ' '), reprint: true);
            }
            // Any type other than 0, 1 or 2 prints nothing and still returns true.
            return BooleanResult.Value(true, default(LocalizeMessageType), null);
        }

        /// <summary>
        /// Same as ReprintReceipt, but it passes the order number and operator name to the printer.
        /// For the customer copy it takes the first transaction that has non-blank receipt text.
        /// </summary>
        public BooleanResult ReprintReceiptWithOpInfo(string transactionId, int type, string OrderNo, string opName)
        {
            //type 0商户联，1客户联，2商户联+客户联
            if (type == 0 || type == 2)
            {
                var merchantReceptInfo = EftMerReceiptService.GetEftMerReceiptByTransId(transactionId);
                if (merchantReceptInfo == null || string.IsNullOrWhiteSpace(merchantReceptInfo.MerchantReceipt))
                {
                    return BooleanResult.Value(false, "Not found");
                }
                PrintFacade.PrintEftReceiptWithOpInfo(merchantReceptInfo.MachineID, merchantReceptInfo.Seq, merchantReceptInfo.MerchantReceipt.TrimEnd('\r', '\n', ' '), OrderNo, opName, reprint: true);
            }

            if (type == 1 || type == 2)
            {
                var eftTransactions = EftTransactionActiveService.ListTransactionData(transactionId);
                // An empty or null transaction list returns Not found before any receipt is
                // picked.
                if (eftTransactions == null || eftTransactions.Count() == 0)
                {
                    return BooleanResult.Value(false, "Not found");
                }
                var eftTransaction = eftTransactions.Where(a => !string.IsNullOrWhiteSpace(a.CustomerReceipt)).FirstOrDefault();
                if (eftTransaction == null || string.IsNullOrWhiteSpace(eftTransaction.CustomerReceipt))
                {
                    return BooleanResult.Value(false, "Not found");
                }
                PrintFacade.PrintEftReceiptWithOpInfo(eftTransaction.MachineID, eftTransaction.Seq, eftTransaction.CustomerReceipt.TrimEnd('\r', '\n', ' '), OrderNo, opName, reprint: true);
            }
            return BooleanResult.Value(true, default(LocalizeMessageType), null);
        }

        /// <summary>
        /// Linkly 补打印小票
        /// </summary>
        public void GetLinklyReprint(Ralvario.Quokka.Payment.Service.Domain.EftReprintReceiptRequest  reprintReceiptReq)
        {
            // Linkly reprints are sent to the terminal through LinklyEftPosService, using the
            // stored pair for this machine and slot.
            EftMachinePair eftMachinePair= this.EftMachinePairService.GetPairByMachineIDAndSeq(reprintReceiptReq.MachineID,reprintReceiptReq.Seq);
            LinklyEftPosService.GetReprintReceipt(eftMachinePair,reprintReceiptReq);
        }

        public string WindCaveReprintReceipt(Ralvario.Quokka.Payment.Service.Domain.EftReprintReceiptRequest req)
        {
            // ReprintType must be numeric text, since int.Parse throws FormatException otherwise.
            // The original transaction reference picks which receipt Windcave returns.
            var windcaveRequest = new ReceiptRequest()
            {
                Station = req.StationId,
                TxnType = "Receipt",
                TxnRef = req.OriginalTxnRef,
                ReceiptType = int.Parse(req.ReprintType),
                DuplicateFlag = 1
            };
            // The Windcave credentials are taken from the stored pair's username and password.
            var eftMachinePair = this.EftMachinePairService.GetPairByMachineIDAndSeq(req.MachineID, req.Seq);
            var meta = new MerchantMeta()
            {
                User = eftMachinePair.Username,
                Key = eftMachinePair.Password,
            };
            var result = this.WindcaveRemoteService.GetLastReceipt(windcaveRequest,meta);
            // Returned receipt text is formatted and printed, and the method returns an empty
            // string. Otherwise it returns the result's RT text when a result exists, so an empty
            // return means either printed or no result.
            if (!string.IsNullOrWhiteSpace(result.Rcpt))
            {
                PrintFacade.PrintEftReceipt(req.MachineID, req.Seq, result.GetFomartRcpt());
            }
            else
            {
                if (result.Result != null)
                {
                    return result.Result.RT;
                }
            }
            return "";
        }



        /// <summary>
        /// 获取Linkly最近的Display消息
        /// </summary>
        public EftCallbackDisplayTxtDTO GetLastDisplay(string sessionId)
        {
            // Returns null unless the callback lookup succeeded and carried data. Otherwise the
            // stored JSON is deserialized into the display DTO.
            EftCallbackDisplayTxtDTO display = null;
            var callbackresult = this.EftPosCallbackService.GetLastDisplay(sessionId);
            if (callbackresult.isSuccess() && callbackresult.Data != null)
            {
                display = JsonHelper.DeserializeJsonToObject<EftCallbackDisplayTxtDTO>(callbackresult.Data.dataJson);
            }
            return display;
        }

        /// <summary>
        /// 获取Linkly最近的签名消息
        /// </summary>
        public EftSignReq GetSignBill(string sessionId, string machineId)
        {
            EftSignReq signReq = null;
            var singResult = this.EftPosCallbackService.GetSignReceipt(sessionId);
            // No signature callback data means there's nothing to sign, and null is returned.
            if (singResult.Data == null)
            {
                return signReq;
            }
            var paymentActivity = this.ChannelPaymentFacade.LinklyPaymentActivityBySessionId(sessionId);
            if (paymentActivity != null)
            {
                // Once the payment is already Success or Fail, no signature request is raised. A
                // payment record that can't be found doesn't block the request.
                if (paymentActivity.Status == PayActivityStatusEnum.Fail ||
                    paymentActivity.Status == PayActivityStatusEnum.Success)
                {
                    return signReq;
                }
            }

            // The signature text is pulled from the receipt text in the callback JSON, and the
            // request is tagged as Mx51.
            var receipt = JsonHelper.DeserializeJsonToObject<LinklyRespReceiptDTO>(singResult.Data.dataJson);
            signReq = new EftSignReq();
            signReq.SessionId = sessionId;
            signReq.MachineID = machineId;
            signReq.EFTPOSType = EFTPOSTypeEnum.Mx51;
            signReq.SignatureMessage = LinklyEftPosService.getTranscationMsg(receipt.receiptText);
            return signReq;
        }

        public LinklyRespDTO GetTempLinklyPaired(string machineId, int seq)
        {
            var eftPair = this.EftMachinePairService.GetPairByMachineIDAndSeq(machineId, seq);
            var paired = new LinklyRespDTO();
            // Pairing state held in memory by LinklyEftPosService is keyed by machine id only, so
            // seq plays no part in this lookup.
            if (LinklyEftPosService.PariedMaps.ContainsKey(machineId))
            {
                LinklyEftPosService.PariedMaps.TryGetValue(machineId, out paired);
            }
            // An error, connecting or unpaired state from memory is returned as is, ahead of the
            // stored pair.
            if (paired.PairingStatus == PairingStatus.PairedError ||
                paired.PairingStatus == PairingStatus.PairedConnecting ||
                paired.PairingStatus == PairingStatus.Unpaired)
            {
                return paired;
            }
            // A stored encryption key counts as paired. The result is reported as connected in the
            // pairing flow; with no key, null is returned.
            if (!String.IsNullOrEmpty(eftPair.SecretsEncKey))
            {
                paired.PairingStatus = PairingStatus.PairedConnected;
                paired.FlowStatus = SpiFlow.Pairing;
                return paired;
            }

            return null;
        }

        /// <summary>
        /// The Windcave pairing of a machine: its saved station, bound as WindcaveMachinePairResp
        /// counts it.
        /// </summary>
        public LinklyRespDTO GetWindcavePaired(string machineId, int seq)
        {
            // A missing pair or blank station id reports Unpaired; any station id reports
            // connected and idle.
            var stationId = this.EftMachinePairService.GetPairByMachineIDAndSeq(machineId, seq)?.StationId;
            return new LinklyRespDTO
            {
                FlowStatus = SpiFlow.Idle,
                PairingStatus = string.IsNullOrWhiteSpace(stationId) ? PairingStatus.Unpaired : PairingStatus.PairedConnected,
                Message = new WindcaveMachinePairResp { StationId = stationId }.GetPairDescription()
            };
        }

        /// <summary>
        /// 获取Linkly最近交易状态消息
        /// </summary>
        public void getLinklyLastTranscation(string sessionId, string machineId,int seq)
        {
            // Nothing is returned; results flow through LinklyEftPosService for this session and
            // pair.
            var eftPair = this.EftMachinePairService.GetPairByMachineIDAndSeq(machineId, seq);
            // The stored pairing has no merchant or branch; the result is stored under the request's.
            eftPair.MerchantId = RequestContext.MerchantId;
            eftPair.BranchId = RequestContext.BranchId;
            this.LinklyEftPosService.forEachTransStatus(sessionId, eftPair);
        }

        #region LinklyTCPIP
        public bool TryEFTConnectAsync(EftConnectReq req)
        {
            // Tries a TCP connection to the EFT client's address and port. On success the pairing
            // is saved automatically with AutoAddress and IntegratedReceipt on; a failed
            // connection saves nothing and returns false.
            var con = this.EftPosLinklyTCPIPService.Connect(req.EFTClientAddress, req.Port);

            if (con.Result)
            {
                //自动配对完成
                var eftPairReq = new EftPairReq()
                {
                    MachineID = req.MachineID,
                    EftEnvironment = req.EftEnvironment,
                    EFTPOSType = req.EFTPOSType,
                    EftPosAddress = req.EFTClientAddress,
                    EftPort = req.Port,
                    AutoAddress = true,
                    IntegratedReceipt = true,
                    Seq = req.Seq
                };
                this.PairCompleted(eftPairReq);
            }
            return con.Result;
        }
        #endregion

        /// <summary>
        /// 获取最近的商户凭条
        /// </summary>
        public  EftMerReceipt GetLastMerchantRecept(string transactionId)
        {
            // Returns whatever receipt record the service finds for this id, with no filtering for
            // blank text.
            return this.EftMerReceiptService.GetEftMerReceiptByTransId(transactionId);
        }
    }
}
