/*
 * Wraps the gift-card endpoints under /api/vs/merchant-card/gift-card on the configured
 * ServiceUrl. Each method packs its arguments into a string-keyed dictionary and adds the
 * merchant, and for most calls the branch, taken from RequestContext rather than from parameters.
 * It then hands the dictionary to a new HttpHelper. Lookups (info, activities) go through HTTPGet,
 * while activation and the two verification calls go through HTTPJsonPost. Responses come back as
 * the helper's RespMessage with no local checking, and the class keeps no state between calls.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    /// <summary>
    /// 礼品卡服务
    /// </summary>
    public class GiftCardService : IGiftCardService
    {
        /// <summary>
        /// 礼品卡查询
        /// </summary>
        /// <param name="cardCode"></param>
        /// <returns></returns>
        public RespMessage<PosGiftCardInfoDTO> GiftCardInfo(string cardCode)
        {
            // Merchant and branch come from RequestContext, so the result depends on the context
            // of the current call and not only on cardCode.
            var requestData = new Dictionary<string, object>
            {
                { "cardCode", cardCode },
                { "merchantId", RequestContext.MerchantId },
                { "branchId", RequestContext.BranchId }
            };

            string url =
                $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-card/gift-card/info";

            // Here the dictionary travels with a GET, whereas activation below sends a similar
            // dictionary as a JSON POST body.
            return new HttpHelper<PosGiftCardInfoDTO>().HTTPGet(url, requestData);
        }


        /// <summary>
        /// 礼品卡激活
        /// </summary>
        /// <param name="cardCode"></param>
        /// <param name="saleAmount"></param>
        /// <param name="phoneRegion"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="operatedBy"></param>
        /// <returns></returns>
        public RespMessage<PosGiftCardInfoDTO> GiftCardActivation(string cardCode, int saleAmount, string phoneRegion, string phoneNumber,string operatedBy)
        {
            // saleAmount, the phone fields and operatedBy are forwarded as given, with no check
            // here, so an empty or zero value goes out unchanged.
            var requestData = new Dictionary<string, object>
            {
                { "branchId", RequestContext.BranchId },
                { "merchantId", RequestContext.MerchantId },
                { "cardCode", cardCode },
                { "saleAmount", saleAmount }, 
                { "phoneRegion", phoneRegion }, 
                { "phoneNumber", phoneNumber },
                { "operatedBy", operatedBy }
            };

            string url =
                $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-card/gift-card/activation";

            return new HttpHelper<PosGiftCardInfoDTO>().HTTPJsonPost(url, requestData);
        }


        /// <summary>
        /// 礼品卡交易明细查询
        /// </summary>
        /// <param name="cardCode"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public RespMessage<PagerRecord<PosGiftCardActivityDTO>> GiftCardActivity(string cardCode, string startDate, string endDate, int? page, int? pageSize)
        {
            // Unlike the other gift-card calls, this one sends no branchId, only the merchant from
            // RequestContext. page and pageSize are nullable and go into the dictionary as null
            // when the caller omits them.
            var requestData = new Dictionary<string, object>
            {
                { "merchantId", RequestContext.MerchantId },
                { "cardCode", cardCode },
                { "startDate", startDate },
                { "endDate", endDate },
                { "page", page },
                { "pageSize", pageSize }
            };

            string url =
                $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-card/gift-card/actvities";

            return new HttpHelper<PagerRecord<PosGiftCardActivityDTO>>().HTTPGet(url, requestData);
        }

        /// <summary>
        /// 礼品卡支付校验
        /// </summary>
        /// <param name="cardCode"></param>
        /// <param name="paymentPassword"></param>
        /// <param name="paymentAmount"></param>
        /// <returns></returns>
        public RespMessage<string> GiftCardPaymentVerification(string cardCode, string paymentPassword, int paymentAmount)
        {
            // The payment password goes into the JSON body next to the amount, and the verdict
            // comes back as a plain string inside RespMessage.
            var requestData = new Dictionary<string, object>
            {
                { "merchantId", RequestContext.MerchantId },
                { "branchId", RequestContext.BranchId },
                { "cardCode", cardCode },
                { "paymentPassword", paymentPassword },
                { "paymentAmount", paymentAmount }
            };
            string url =
                $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-card/gift-card/payment-verification";

            return new HttpHelper<string>().HTTPJsonPost(url, requestData);
        }

        /// <summary>
        /// 礼品卡余额校验
        /// </summary>
        /// <param name="cardCode"></param>
        /// <param name="paymentAmount"></param>
        /// <returns></returns>
        public RespMessage<string> GiftCardBalanceVerification(string cardCode, int paymentAmount)
        {
            // Sends the same body as the payment check without paymentPassword, posted to the
            // balance-verification endpoint instead.
            var requestData = new Dictionary<string, object>
            {
                { "merchantId", RequestContext.MerchantId },
                { "branchId", RequestContext.BranchId },
                { "cardCode", cardCode },
                { "paymentAmount", paymentAmount }
            };
            string url =
                $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-card/gift-card/balance-verification";

            return new HttpHelper<string>().HTTPJsonPost(url, requestData);
        }
    }
}
