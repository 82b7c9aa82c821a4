/*
 * Exposes gift card operations as request handler methods: lookup, activation, transaction
 * history, payment verification, sales listing and sales reprint each forward their arguments to
 * the injected GiftCardFacade and wrap the result in a response message. Both facades arrive by
 * Ninject property injection, so they are null until the container has built the handler. The one
 * test method instead queues a gift card payment print job through PrintFacade and reports whether
 * it was accepted.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Dtos.GiftCard;
using Ralvario.Quokka.Facade.GiftCard;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request.GiftCard;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Handler
{
    /// <summary>
    /// 礼品卡
    /// </summary>
    public class GiftCardHandler : IRequestHandler
    {
        [Inject]
        public GiftCardFacade GiftCardFacade { get; set; }
        [Inject]
        public PrintFacade PrintFacade { get; set; }
        /// <summary>
        /// 礼品卡查询
        /// </summary>
        public RespMessage<PosGiftCardInfoPosDTO> GiftCardInfo(string CardCode)
        {
            // The facade's card info is returned as a success response as is; this method has no
            // not-found branch of its own.
            return RespMessage<PosGiftCardInfoPosDTO>.Success(GiftCardFacade.GiftCardInfo(CardCode));
        }


        /// <summary>
        /// 礼品卡激活
        /// </summary>
        public ResponseMessage GiftCardActivation(PosGiftCardActivationPosReq req)
        {


            GiftCardFacade.GiftCardActivation(req);


            // Activation reports success once the facade call returns, because the facade's
            // outcome is not read; any failure can only surface as an exception from
            // GiftCardActivation.
            return ResponseMessage.BoolMessage(true);
        }

        /// <summary>
        /// 获取礼品卡交易记录
        /// </summary>
        public RespMessage<PagerRecord<PosGiftCardActivityPosDTO>> GiftCardActivity(string CardCode, string StartDate, string EndDate, int? Page, int? PageSize)
        {
            // Page and PageSize are nullable and go to the facade unchanged, with no defaulting in
            // this method.
            return RespMessage<PagerRecord<PosGiftCardActivityPosDTO>>.Success(GiftCardFacade.GiftCardActivity(CardCode, StartDate, EndDate, Page, PageSize));

        }

        /// <summary>
        /// 礼品卡消费
        /// </summary>
        public ResponseMessage GiftCardPaymentVerification(PosGiftCardPaymentVerificationPosReq req)
        {
            // The facade's boolean verification result becomes the response's boolean, so a false
            // result is returned as a response rather than thrown.
            return ResponseMessage.BoolMessage(GiftCardFacade.GiftCardPaymentVerification(req));
        }

        /// <summary>
        /// 打印方法，这个是为了测试 模拟礼品卡消费打印
        /// </summary>
        public ResponseMessage testGiftCardPayment(string giftCardCode)
        {
            // Result blocks the calling thread until the AddPrintJob task finishes, and a faulted
            // task rethrows here wrapped in an AggregateException.
            bool isOk = PrintFacade.AddPrintJob(PrintJobKindEnum.PrintGiftCardPayment, giftCardCode, "", false, "Online", PrintInvokeTypeEnum.Normal, false).Result;
            return ResponseMessage.BoolMessage(isOk);
        }

    

        /// <summary>
        /// PMS_POS销售记录
        /// </summary>
        public RespMessage<List<GiftCardSaleDTO>> GiftCardSalesList(string cardId, string startDate,string endDate,string machineId)
        {
            return RespMessage<List<GiftCardSaleDTO>>.Success(GiftCardFacade.GiftCardSales(cardId, startDate, endDate, machineId));
        }

        /// <summary>
        /// 销售记录补打
        /// </summary>
        public ResponseMessage reprintSales(string cardId, string MachineId)
        {
            // The reprint result from the facade is passed straight through as the response's
            // boolean.
            return ResponseMessage.BoolMessage(GiftCardFacade.reprintSales(cardId, MachineId));
        }

    }
}
