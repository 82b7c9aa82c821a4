/*
 * Serves kitchen display requests. Most methods delegate to KitchenScreenFacade and wrap its
 * result in a typed success response or a boolean response. Two methods do their own work:
 * GetKDSNewAddNotify turns the calling machine's default kitchen screen into a field name before
 * asking the facade for new-order notifications, and itemOncall marks order items as sent and then
 * queues a print job whose item arguments depend on the PrintCourseItemVerbally profile option.
 * The machine service, both repositories, the profile service and PrintJobListFacade are used only
 * by those two methods.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Facade.Dtos.Kds;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Handler
{
    /// <summary>
    /// 厨房
    /// </summary>
    public class KDSHandler : IRequestHandler
    {
        [Inject]
        public KitchenScreenFacade KitchenScreenFacade { get; set; }
        [Inject]
        public PrintJobListFacade PrintJobListFacade { get; set; }
        [Inject]
        public IMachineService MachineService { get; set; }
        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }
        [Inject]
        public IOrderItemRepository OrderItemRepository { get; set; }
        [Inject]
        public IProfileService ProfileService { get; set; }

        /// <summary>
        /// 获取KDS 配置
        /// </summary>
        public ResponseMessage GetKDSProfile([Required]string machineId)
        {
            // The Required attribute marks machineId as mandatory metadata; this method body does
            // not check it.
            return RespMessage<KDSProfileDTO>.Success(KitchenScreenFacade.GetKDSProfile(machineId));
        }

        /// <summary>
        /// 获取厨房订单
        /// </summary>
        public ResponseMessage GetKitchenOrders(int? screenId, bool recall,bool includePartDone)
        {
            // A null screenId is passed through to the facade as null, together with the two flags
            // as given.
            return RespMessage<IEnumerable<KDSOrderDTO>>.Success(KitchenScreenFacade.GetKitchenOrders(screenId, recall,includePartDone));            
        }


        /// <summary>
        /// 获取厨房订单会员制
        /// </summary>
        public ResponseMessage GetKitchenOrdersMember(int? screenId, bool recall,bool includePartDone)
        {
            return RespMessage<IEnumerable<KDSMemberDisplayInfoDTO>>.Success(KitchenScreenFacade.GetKitchenOrdersMember(screenId, recall,includePartDone));
        }

        /// <summary>
        /// 获取厨房订单明细
        /// </summary>
        public ResponseMessage GetKitchenOrdersDetail(int screenId,string orderNo)
        {
            // Unlike the list queries, the detail lookup needs a definite screen number and an
            // order number.
            return RespMessage<KDSOrderDTO>.Success(KitchenScreenFacade.GetKitchenOrdersDetail(screenId, orderNo));
        }


        /// <summary>
        /// 厨房订单制作完
        /// </summary>
        public ResponseMessage KitchenOrderDone(string machineID, List<KitchenOrderDoneReq> req)
        {
            return ResponseMessage.BoolMessage(KitchenScreenFacade.KitchenOrderDone(machineID, req));
        }

        /// <summary>
        /// 订单重做
        /// </summary>
        public ResponseMessage KitchenOrderRedo(List<KitchenOrderRedoReq> req)
        {
            return ResponseMessage.BoolMessage(KitchenScreenFacade.KitchenOrderRedo(req));
        }

        /// <summary>
        /// 获取KDS商品统计
        /// </summary>
        public ResponseMessage GetItemSummary(int? screenId)
        {

            return RespMessage<IEnumerable<KDSItemSummaryDTO>>.Success(KitchenScreenFacade.GetItemSummary(screenId));
        }

        /// <summary>
        /// 获取左下角已完成订单列表
        /// </summary>
        public ResponseMessage GetKDSOrderByMenuSmmary(int? screenNumber,bool recall)
        {
            return RespMessage<IEnumerable<KDSMenuSummaryDTO>>.Success(KitchenScreenFacade.GetKDSOrderByMenuSmmary(screenNumber, recall));
        }


        /// <summary>
        /// 新订单提示
        /// </summary>
        public ResponseMessage GetKDSNewAddNotify(DateTime lastNotifyTime,string machineId)
        {
            // The facade receives this empty field name when the machine is unknown or is not a
            // KDS machine.
            string sfield = "";

            var machine = MachineService.GetById(machineId);

            if(machine != null && machine.MachineType == MachineTypeEnum.KDS)
            {
                // For example, a KDS machine whose DefaultKitchenScreen is 2 yields the field name
                // KitchenScreenNumber2.
                sfield = "KitchenScreenNumber" + machine.DefaultKitchenScreen;
            }

           // The fff part keeps milliseconds, so the sub-second part of the last notify time
           // reaches the facade.
           string newNotifyTime =  lastNotifyTime.ToString("yyyy-MM-dd HH:mm:ss.fff");

            return RespMessage<KDSNewAddNotifyDTO>.Success(KitchenScreenFacade.GetKDSNewAddNotify(newNotifyTime,sfield));
        }



        /// <summary>
        /// 获获取KDS Dish(按照订单的每一个dish来统计)
        /// </summary>
        public ResponseMessage GetKdsEachItem(int? screenId)

        {
            return RespMessage<IEnumerable<KDSEachOrderDTO>>.Success(KitchenScreenFacade.GetKdsEachItem(screenId));
        }


        /// <summary>
        /// 获取完成的KDS订单
        /// </summary>
        public ResponseMessage GetKitchenDoneList(int screenId,string machineId,int takeSize=10)
        {
            // takeSize defaults to 10 when the caller leaves it out.
            return RespMessage<IEnumerable<KitchenDoneDTO>>.Success(KitchenScreenFacade.GetKitchenDoneList(screenId,machineId, takeSize));
        }


        public ResponseMessage KitchenOrderDoneReprint(KitchenOrderDoneReprintReq req)
        {
            // The facade's reprint outcome becomes the response's boolean.
            return ResponseMessage.BoolMessage(KitchenScreenFacade.KitchenOrderDoneReprint(req));
        }

        /// <summary>
        /// 同步商品颜色
        /// </summary>
        public ResponseMessage syncItemColor(KitchenSyncItemColorReq req)
        {
           return ResponseMessage.BoolMessage(KitchenScreenFacade.syncItemColor(req));
        }


        /// <summary>
        /// item上菜
        /// </summary>
        public ResponseMessage itemOncall(OncallItemReq req)
        {
            // The request supplies the order number, the items to send and the machine that the
            // print job is queued for.
            var orderNo = req.OrderNo;
            var items = req.Items;
            // The order head is loaded to supply SourceKind for the print job below.
            var order = OrderHeadRepository.GetById(orderNo);
            string ids = string.Join(",",items.Select(item=>item.IDNo));

            // Splitting the joined string rebuilds the ID list, so items with IDNo 3 and 7 give
            // "3,7" and then [3, 7]; an empty Items list gives one empty piece, which int.Parse
            // rejects with an exception.
            List<int> idlist = ids.Split(',').Select(int.Parse).ToList();

            // The course send flag is set to 1 before printing, so the flag stays updated even if
            // the print call later throws.
            OrderItemRepository.UpdateCourseSendFlag(orderNo, idlist,1);

            // With PrintCourseItemVerbally set, the sixth print argument is empty and the IDs go
            // only in the seventh; otherwise the IDs are passed in both.
            if(ProfileService.GetProfileRootCache().PrintOptionInfo.PrintCourseItemVerbally)
            {
                PrintJobListFacade.PrintJobListPro(orderNo, "", false, req.MachineID, order.SourceKind, "", ids,false);
            }
            else
            {
                PrintJobListFacade.PrintJobListPro(orderNo, "", false, req.MachineID, order.SourceKind, ids, ids,false);
            }
            // Reports success once the update and print calls return, without reading any result
            // from them.
            return ResponseMessage.BoolMessage(true);
        }
    }


}
