/*
 * Handles card-terminal (EFT) and QR payment traffic. This covers refunds and retries, callbacks
 * that record transaction, pairing and settlement events, receipt reprints, pairing-status and
 * display polling, transaction history by date, and log saving and export. Most methods pass their
 * arguments to one injected facade. Callback methods call the facade without using any result and
 * then report true, so their response only shows that the call returned. Several methods return a
 * raw decimal, response object, enum, byte array or nothing instead of an envelope. GetSignBill
 * and GetLinklyPaymentBySessionId hold the only branching: one decides whether to print a
 * signature receipt, the other maps a missing status to Paying.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.DataModel;
using Ralvario.Quokka.Facade.Data;
using Ralvario.Quokka.Facade.Report;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Facade.Response;
namespace Ralvario.Quokka.Handler
{
    public class EftHandler:IRequestHandler
    {
        /// <summary>
        /// Backs the callbacks, pairing status, reprints, display text and transaction listing.
        /// Like the other facades here, it is set by Ninject property injection.
        /// </summary>
        [Ninject.Inject]
        public EftActivityFacade EftActivityFacade { get; set; }

        /// <summary>
        /// The property is named RoyalPaymentFacade but typed QRPaymentFacade. Refunds, retries,
        /// pay amounts and unknown refund lookups all go through it.
        /// </summary>
        [Ninject.Inject]
        public QRPaymentFacade RoyalPaymentFacade { get; set; }

        /// <summary>
        /// Used only to look up a Linkly payment activity by session id.
        /// </summary>
        [Ninject.Inject]
        public ChannelPaymentFacade ChannelPaymentFacade { get; set; }

        [Ninject.Inject]
        public PrintFacade PrintFacade { get; set; }

        [Ninject.Inject]
        public EftLogFacade EftLogFacade { get; set; }

       

        /// <summary>
        /// Used only by GetSignBill to read the type of the requesting machine.
        /// </summary>
        [Ninject.Inject]
        public IMachineService MachineService { get; set; }


        /// <summary>
        /// 只为收银机使用（机架)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public RespMessage<EftRefundResp> TryRefund(EftRefundReq req)
        {

            // The refund result is wrapped as a success as it is. Any unsuccessful outcome can
            // only travel inside EftRefundResp or as an exception.
            return RespMessage<EftRefundResp>.Success(RoyalPaymentFacade.TryRefund(req));
        }


        /// <summary>
        /// 交易重试
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        public RespMessage<string> RetryTransaction(string transactionId) {

            // transactionId arrives as a string and is parsed with long.Parse, so "1024" becomes
            // 1024L. A non-numeric value throws FormatException, one beyond the long range throws
            // OverflowException, and null throws ArgumentNullException, all before the facade is
            // reached. The facade's result is turned back into a string with ToString.
            return RespMessage<string>.Success(RoyalPaymentFacade.RetryTransaction(long.Parse(transactionId)).ToString());

        }

        /// <summary>
        /// 获取支付信息
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public decimal GetOrderEftPosPayAmount(string orderNo)
        {

            // Returns the bare decimal instead of an envelope, so the caller receives the amount
            // with no success flag around it.
            return RoyalPaymentFacade.GetOrderEftPosPayAmount(orderNo);
        }


        /// <summary>
        /// 获取最后一笔线下断点退款交易,如果没有为空串
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="machineId"></param>
        /// <returns></returns>
        public EftUnkownActivityResp GetLastUnkownRefundActivity(string orderNo, string machineId) {

            // Returned without an envelope, exactly as the facade produced it. The order number
            // and machine id together scope the lookup.
            return RoyalPaymentFacade.GetLastUnkownRefundActivity(orderNo, machineId);
        }

        /// <summary>
        /// 交易强制覆盖
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage OverrideTransaction(EftTransOverrideReq req)
        {
            // Nothing from the facade is checked. The true below only means the override call
            // returned without throwing.
            EftActivityFacade.OverrideTransaction(req);
            
            return ResponseMessage.BoolMessage(true);
        }

        /// <summary>
        /// 交易完成回调
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public  ResponseMessage CompleteCallback(EftTransactionActiveReq req)
        {
            // The facade records the completed transaction. The callback's answer is a fixed true,
            // so the sender learns only that processing ended without an exception.
            EftActivityFacade.TransactionComplete(req);
            return ResponseMessage.BoolMessage(true);
            
        }

        /// <summary>
        /// 配对完成回调
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage PairCallback(EftPairReq req)
        {
            // Pairing completion follows the same pattern: delegate to the facade, then
            // acknowledge with true.
            EftActivityFacade.PairCompleted(req);
            return ResponseMessage.BoolMessage(true);
        }


        /// <summary>
        /// 签名打印回调
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage SignPrintCallback(EftSignReq req)
        {
            // The signature text is printed on the machine named in the request itself
            // (req.MachineID), not on one chosen by this handler.
            PrintFacade.PrintText(req.MachineID, req.SignatureMessage);
            return ResponseMessage.BoolMessage(true);

        }

        /// <summary>
        /// 结算回调
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage SettlementCallback(EftSettlementReq req)
        {
            // Settlement and the later settlement-print callback go to separate facade methods.
            // Each is acknowledged with true once it returns.
            EftActivityFacade.SettlementComplete(req);
            return ResponseMessage.BoolMessage(true);
        }

        /// <summary>
        /// 结算打印回调
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage SettlementPrintCallback(EftSettlementPrintReq req)
        {
            // Same acknowledgement as SettlementCallback: the print completion is handed over and
            // true is reported.
            EftActivityFacade.SettlementPrintComplete(req);
            return ResponseMessage.BoolMessage(true);
        }


      

        /// <summary>
        /// 获取西太配对状态
        /// </summary>
        /// <param name="machineID"></param>
        /// <param name="seq"></param>
        /// <returns></returns>
        public RespMessage<object> GetWestpacMachine(string machineID, int seq)
        {
            // The pair status is typed as object, so the envelope carries whatever shape the
            // facade returns. seq is passed along with the machine id.
            return RespMessage<object>.Success(EftActivityFacade.GetMachinePairResp(machineID,seq));
        }

        /// <summary>
        /// Linkly 支付获取Reprint
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage GetLinklyReprint(EftReprintReceiptRequest req)
        {
            // The reprint result is not returned here, and the handler only acknowledges with
            // true. WindCaveReprintReceipt, by contrast, returns the facade's string.
            EftActivityFacade.GetLinklyReprint(req);
            return ResponseMessage.BoolMessage(true);

        }

        /// <summary>
        /// Windcave支付获取REPRINT
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public RespMessage<string> WindCaveReprintReceipt(EftReprintReceiptRequest req)
        {

            return RespMessage<string>.Success(EftActivityFacade.WindCaveReprintReceipt(req));
        }

        /// <summary>
        /// 根据会话ID获取最后一次callback上来的Display Text
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public RespMessage<EftCallbackDisplayTxtDTO> GetLastDisplay(string sessionId)
        {

            // sessionId alone keys the lookup, and the display text comes back wrapped as a
            // success.
            return RespMessage<EftCallbackDisplayTxtDTO>.Success(EftActivityFacade.GetLastDisplay(sessionId));
        }

        /// <summary>
        /// 获取可签字据
        /// </summary>
        /// <param name="machineId"></param>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public RespMessage<LinklySignResultDTO> GetSignBill(string machineId, string sessionId)
        {
            // The facade takes sessionId first and machineId second, the reverse of this method's
            // parameter order.
            var req = EftActivityFacade.GetSignBill(sessionId, machineId);
            // Starts as "no dialog", which is the answer returned unchanged when the facade finds
            // no signable receipt.
            var result = new LinklySignResultDTO() { ShowSignDialog = false };
            if (req != null) {

                // A signable receipt exists, so ShowSignDialog is true on both of the paths that
                // follow.
                result.ShowSignDialog = true;

                //立即把签字发送给打印机
                //如果机器不是自助机型则弹出打印

                if (MachineService.GetById(machineId).MachineType== MachineTypeEnum.SelfOrdering)
                {
                    // Self-ordering machines get NotSupportDeduct set and return before the print
                    // call, so no signature receipt is printed for them while ShowSignDialog stays
                    // true.
                    result.NotSupportDeduct = true;
                    return RespMessage<LinklySignResultDTO>.Success(result);
                }

                //打印,马上签字
                PrintFacade.PrintText(req.MachineID, req.SignatureMessage);

                // For every other machine type, the signature text has already been sent to the
                // printer named by the receipt's MachineID before this success is returned.
                return RespMessage<LinklySignResultDTO>.Success(result);

               
            }

            return RespMessage<LinklySignResultDTO>.Success(result);
        }


        public PayActivityStatusEnum GetLinklyPaymentBySessionId(string sessionId) {

            // Defaults to Paying. Both branches below assign result again, so this initial value
            // is never what gets returned.
            PayActivityStatusEnum result = PayActivityStatusEnum.Paying;
            var linkly=ChannelPaymentFacade.LinklyPaymentActivityBySessionId(sessionId);
            // A missing activity and one whose status is still the enum's default (the value 0)
            // are both reported as Paying. A caller polling by session id therefore keeps waiting
            // instead of receiving an unset status.
            if (linkly == null || linkly.Status == default(PayActivityStatusEnum))
            {
                result = PayActivityStatusEnum.Paying;
            }
            else {
                // Any non-default status is passed through unchanged.
                result = linkly.Status;
            }
            return result;
        }


        /// <summary>
        /// 缓存Teminal
        /// </summary>
        /// <param name="machineID"></param>
        /// <param name="seq"></param>
        /// <returns></returns>
        public RespMessage<LinklyRespDTO> GetTempLinklyPairedStatus(string machineID, int seq)
        {
            // Pairing status is looked up by machine id plus seq and wrapped as a success.
            return RespMessage<LinklyRespDTO>.Success(EftActivityFacade.GetTempLinklyPaired(machineID, seq));
        }

        public RespMessage<LinklyRespDTO> GetWindcavePairedStatus(string machineID, int seq)
        {
            // Windcave pairing uses the same key of machine id and seq, and it is returned in the
            // same LinklyRespDTO type as the Linkly check.
            return RespMessage<LinklyRespDTO>.Success(EftActivityFacade.GetWindcavePaired(machineID, seq));
        }

        public void getLinklyLastTranscation(string sessionId,string machineId,int seq) {
            // The method returns nothing, so the caller receives no data or envelope. Whatever the
            // facade does with the last transaction stays on its side.
            EftActivityFacade.getLinklyLastTranscation(sessionId, machineId, seq);

        }

        /// <summary>
        /// 读取指定日期的eft交易记录
        /// </summary>
        /// <param name="machineId"></param>
        /// <param name="date"></param>
        /// <param name="Seq"></param>
        /// <returns></returns>
        public RespMessage<IEnumerable<EftTransactionActiveResp>> ListTransactionDataByDate(string machineId, string date, int Seq)
        {
            string DateFormat = "yyyyMMdd";
            // date must be exactly eight digits in year, month, day order. ParseExact with the
            // en-US culture throws FormatException for anything else, such as a value with
            // separators or a two-digit year.
            DateTime dateTime = DateTime.ParseExact(date, DateFormat, new System.Globalization.CultureInfo("en-us"));
            return RespMessage<IEnumerable<EftTransactionActiveResp>>.Success(EftActivityFacade.ListTransactionDataByDate(machineId, dateTime, Seq));
        }

        /// <summary>
        /// 读取指定的单据
        /// </summary>
        /// <param name="transactionId"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public ResponseMessage ReprintReceipt(string transactionId, int type)
        {

            // type is an int passed through unchanged. The facade decides which receipt each value
            // selects, and its bool becomes the response.
            return ResponseMessage.BoolMessage(EftActivityFacade.ReprintReceipt(transactionId, type));
        }


        /// <summary>
        /// 保存日志
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage SaveLog(EftLogReq req)
        {

            // Saving is acknowledged with true once the facade call returns. The facade gives back
            // no result to check.
            EftLogFacade.SaveLog(req);
            return ResponseMessage.BoolMessage(true);
        }


        /// <summary>
        /// 导出日志
        /// </summary>
        /// <param name="logKey"></param>
        /// <param name="machineID"></param>
        /// <param name="take">从多少行开始取</param>
        /// <param name="Seq"></param>
        /// <returns></returns>
        public byte[] GetLogBytes(string logKey, string machineID,int take, int Seq)
        {
            // Returns the raw bytes instead of an envelope. All four arguments go to the facade
            // unchanged.
            return EftLogFacade.GetLogBytes(logKey, machineID,take, Seq);
        }

        /// <summary>
        /// 尝试连接EFT 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage TryConnect(EftConnectReq req) {
            // The facade method's value is handed straight to BoolMessage. This method awaits
            // nothing itself.
            return ResponseMessage.BoolMessage(EftActivityFacade.TryEFTConnectAsync(req));
        }
    }
}
