/*
 * Routes guest lookups and guest creation to GuestHandler and returns its ResponseMessage
 * unchanged. The route template uses the action token, so the ActionName on each method becomes
 * the last path segment. For example, GET api/guest/search-guests?name=Li reaches
 * SearchGeust("Li"). Simple parameters bind from the query string and commands from the JSON body,
 * and every action is open to anonymous callers.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.core.Areas.Api
{
    /// <summary>
    /// 客人相关：查询客人、创建客人
    /// </summary>
    [Route("api/guest/[action]")]
    [ApiController]
    [AllowAnonymous]
    public class GuestController : AbstractController
    {
        /// <summary>
        /// Looked up from the kernel each time it is read instead of being injected through the
        /// constructor.
        /// </summary>
        private GuestHandler GuestHandler => StaticUtility.Kernel.Get<GuestHandler>();


        [HttpGet]
        [ActionName("search-guests")]
        public ResponseMessage SearchGeust(string name)
        {
            return GuestHandler.SearchGeust(name);
        }

        [HttpPost]
        [ActionName("save-guests")]
        public ResponseMessage SaveGeust([FromBody] CreateGuestCommand request)
        {
            // The v1 and v2 endpoints take the same CreateGuestCommand and differ only in which
            // handler method they call.
            return GuestHandler.SaveGeust(request);
        }
        [HttpPost]
        [ActionName("save-guests-v2")]
        public ResponseMessage SaveGeustV2([FromBody] CreateGuestCommand request)
        {
            return GuestHandler.SaveGeustV2(request);
        }

        [HttpGet]
        [ActionName("all-guests")]
        public ResponseMessage GetAllGeust()
        {
            return GuestHandler.GetAllGeust();
        }

        [HttpGet]
        [ActionName("guests-count")]
        public ResponseMessage GetAllGeustCount()
        {
            return GuestHandler.GetAllGeustCount();
        }

        [HttpGet]
        [ActionName("page-guests")]
        /// <summary>
        /// 查询guset列表，后管使用，带搜索功能
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="searchKey"></param>
        /// <returns></returns>
        public ResponseMessage GetPageGeust(int pageSize, int pageIndex, string? searchKey)
        {
            // searchKey is nullable, so api/guest/page-guests?pageSize=20&pageIndex=1 with no key
            // passes null through to the handler.
            return GuestHandler.GetPageGeust(pageSize, pageIndex, searchKey);
        }

        [HttpGet]
        [ActionName("all-account-guests")]
        /// <summary>
        /// 查询game series除外的所有会员
        /// </summary>
        /// <returns></returns>
        public ResponseMessage GetAllAccountSalesGeust()
        {
            return GuestHandler.GetAllAccountSalesGeust();
        }

        [HttpPost]
        [ActionName("open-account-sales")]
        /// <summary>
        /// 开启guest的sales account
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ResponseMessage EnableAccountSales([FromBody] UpdateGuestCommand request)
        {
            return GuestHandler.EnableAccountSales(request);
        }

        [HttpGet]
        [ActionName("get-guests-by-id")]
        /// <summary>
        /// 根据ID查询guest
        /// </summary>
        /// <returns></returns>
        public ResponseMessage GetGeustById(long guestId)
        {
            // The handler method is spelled getGuestById, and the id is read from the query string
            // as a long.
            return GuestHandler.getGuestById(guestId);
        }
    }
}
