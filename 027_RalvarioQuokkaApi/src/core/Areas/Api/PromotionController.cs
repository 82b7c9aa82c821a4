/*
 * Offers two anonymous endpoints under api/promotion that pass requests straight to a
 * PromotionHandler: listing promotions, optionally by channel, and saving a record.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.Facade.Promotion;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.core.Areas.Api
{
    /// <summary>
    /// 活动/优惠券 API
    /// </summary>
    [Route("api/promotion/[action]")]
    [ApiController]
    [AllowAnonymous]
    public class PromotionController : AbstractController
    {
        /// <summary>
        /// Resolved from the Ninject kernel on every access, not stored.
        /// </summary>
        private PromotionHandler PromotionHandler => StaticUtility.Kernel.Get<PromotionHandler>();

        /// <summary>
        /// 可用活动列表（按 channel 过滤）
        /// </summary>
        [HttpGet, ActionName("list")]
        public RespMessage<PromotionListDTO> ListPromotions(string channel = null)
        {
            return PromotionHandler.ListPromotions(channel);
        }

        /// <summary>
        /// 领券 / 购买 / 使用 记录上报
        /// </summary>
        [HttpPost, ActionName("record")]
        public RespMessage<long> Record([FromBody] PromotionRecordRequest req)
        {
            // The request body goes to SaveRecord, and its RespMessage<long> result is returned as
            // is.
            return PromotionHandler.SaveRecord(req);
        }
    }
}
