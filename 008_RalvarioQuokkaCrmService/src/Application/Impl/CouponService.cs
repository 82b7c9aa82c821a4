/*
 * Forwards a coupon-right check to the remote service. ValidPreferential builds the endpoint from
 * the configured ServiceUrl, merchantId and customerId, then POSTs the query as JSON through a new
 * HttpHelper and returns that RespMessage unchanged.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Crm.Service.Queries;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class CouponService : ICouponService
    {
        public RespMessage<ValidDiscountResp> ValidPreferential(string merchantId, long customerId, CouponRightQuery query)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/coupon-right/{merchantId}/valid-preferential/{customerId}";
            return new HttpHelper<ValidDiscountResp>().HTTPJsonPost(url, query);
        }
    }
}
