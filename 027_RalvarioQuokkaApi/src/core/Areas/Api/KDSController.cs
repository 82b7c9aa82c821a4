/*
 * Serves the kitchen display screens under api/kds. Each query or JSON body becomes a call on
 * KDSHandler, and its ResponseMessage is returned as is. Reads filter by screen id, recall flag or
 * machine id. Writes mark orders done, redo them, reprint done orders, sync item colors and flag
 * on-call items. Done and redo requests arrive wrapped in CommonRequestListDTO, and only some of
 * its fields are passed on. Callers need no authentication.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.core.Areas.Api
{
    /// <summary>
    ///  KDS api
    /// </summary>
    [Route("api/kds/[action]")]
    [ApiController]
    [AllowAnonymous]
    public class KDSController : AbstractController
    {
        /// <summary>
        /// Resolved from the kernel on each use, so this member is only an accessor and holds no
        /// state.
        /// </summary>
        KDSHandler kdsHanlder => StaticUtility.Kernel.Get<KDSHandler>();

        [HttpGet]
        [ActionName("kds-profile")]
        public ResponseMessage GetKDSProfile(string machineId)
        {
            return kdsHanlder.GetKDSProfile(machineId);
        }

        [HttpGet]
        [ActionName("kds-orders")]
        public ResponseMessage GetKitchenOrders(int? screenId, bool recall, bool includeDone = false)
        {
            return kdsHanlder.GetKitchenOrders(screenId, recall, includeDone);
        }
        
        [HttpGet]
        [ActionName("kds-orders-memberInfo")]
        public ResponseMessage GetKitchenOrdersMember(int? screenId, bool recall, bool includeDone = false)
        {
            return kdsHanlder.GetKitchenOrdersMember(screenId, recall, includeDone);
        }

        [HttpGet]
        [ActionName("kds-orders-detail")]
        public ResponseMessage GetKitchenOrdersDetail(int screenId, string orderNo)
        {
            return kdsHanlder.GetKitchenOrdersDetail(screenId, orderNo);
        }

        [HttpPost]
        [ActionName("order-done")]
        public ResponseMessage KitchenOrderDone([FromBody] CommonRequestListDTO<KitchenOrderDoneReq> req)
        {
            // Both the wrapper's MachineID and its Data list go to the handler.
            return kdsHanlder.KitchenOrderDone(req.MachineID, req.Data);
        }

        [HttpPost]
        [ActionName("order-redo")]
        public ResponseMessage KitchenOrderRedo([FromBody] CommonRequestListDTO<KitchenOrderRedoReq> req)
        {
            // Only the Data list is passed on; the MachineID carried in the same wrapper is not
            // forwarded.
            return kdsHanlder.KitchenOrderRedo(req.Data);
        }

        [HttpGet]
        [ActionName("item-summary")]
        public ResponseMessage GetItemSummary(int? screenId)
        {
            return kdsHanlder.GetItemSummary(screenId);
        }

        [HttpGet]
        [ActionName("menu-summary-show")]
        public ResponseMessage GetKDSOrderByMenuSmmary(int? screenId, bool recall)
        {
            return kdsHanlder.GetKDSOrderByMenuSmmary(screenId, recall);
        }

        [HttpGet]
        [ActionName("notify")]
        public ResponseMessage GetKDSNewAddNotify(DateTime lastNotifyTime, string machineId)
        {
            // lastNotifyTime is bound from the query string as a DateTime, together with the
            // machine id.
            return kdsHanlder.GetKDSNewAddNotify(lastNotifyTime, machineId);
        }

        [HttpGet]
        [ActionName("kds-each-items")]
        public ResponseMessage GetKdsEachItem(int? screenId)
        {
            return kdsHanlder.GetKdsEachItem(screenId);
        }

        [HttpGet]
        [ActionName("kds-done-list")]
        public ResponseMessage GetKitchenDoneList(int screenId,string machineId,int takeSize =10)
        {
            return kdsHanlder.GetKitchenDoneList(screenId,machineId, takeSize);
        }
        [HttpPost]
        [ActionName("order-done-reprint")]
        public ResponseMessage KitchenOrderDoneReprint([FromBody] KitchenOrderDoneReprintReq req)
        {
            return kdsHanlder.KitchenOrderDoneReprint(req);
        }

        [HttpPost]
        [ActionName("sync-item-color")]
        public ResponseMessage syncItemColor([FromBody] KitchenSyncItemColorReq req)
        {
            // The color sync and on-call requests are passed whole to the handler methods of the
            // same lower-case names.
            return kdsHanlder.syncItemColor(req);
        }
        [HttpPost]
        [ActionName("oncall-item")]
        public ResponseMessage itemOncall([FromBody] OncallItemReq req)
        {
            return kdsHanlder.itemOncall(req);
        }
    }
}
