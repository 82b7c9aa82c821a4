/*
 * Kitchen screen storage covering per-bill item rows, screen item data, the order numbers on a
 * screen, item summaries, done items and done orders. It also updates item colour and done status
 * and cleans the log up to an end date. A screen is picked by an int number or id, and a bill by
 * orderNo.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IKitchenScreenRepository:IBaseRepository<KitchenScreen>
    {
        IEnumerable<ScreenOrderItemVO> GetScreenOrderItemVOs(string orderNo, string itemIDStr);
        /// <summary>
        /// beginTime and screenNumber are both nullable here, while GetKitchenDoneItems and
        /// GetKDSDoneOrders need a screenNumber.
        /// </summary>
        IEnumerable<KitchenScreenItemDataVO> GetKitchenScreenItemDatas(DateTime? beginTime, int? screenNumber, string orderNo);

        /// <summary>
        /// onlyNotCompleteOrders narrows the order numbers returned; screenNumber is nullable here
        /// too.
        /// </summary>
        IEnumerable<string> ListKitchenScreenOrderNos(DateTime beginTime, int? screenNumber, bool onlyNotCompleteOrders);

        IEnumerable<KitchenScreen> GetKitchenScreenByIDs(string orderNo, IEnumerable<int> idList);

        IEnumerable<KDSItemSummaryVO> GetItemSummary(DateTime beginTime, int? screenId);

        /// <summary>
        /// Takes lastNotifyTime as a string rather than a DateTime, and names the screen by kdsName
        /// instead of a number.
        /// </summary>
        int CountNewAdded(string lastNotifyTime, String kdsName);

        IEnumerable<KitchenScreen> GetKitchenScreenByOrderNo(string orderNo);

        /// <summary>
        /// 获取厨房完成的item
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="screenNumber"></param>
        /// <returns></returns>
        IEnumerable<KitchenDoneItemVO> GetKitchenDoneItems(DateTime startTime, int screenNumber);

        /// <summary>
        /// 获取Kitchen Done的订单
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="doneAt"></param>
        /// <returns></returns>
        IEnumerable<KitchenDoneOrderVO> GetKDSDoneOrders(DateTime startTime,DateTime doneAt,int screenNumber);


        void CleanLog(DateTime endDate);

        /// <summary>
        /// updateItemColor and updateDoneStatus both pick one line by orderNo and int id; Finished
        /// is an int and DoneQty a decimal.
        /// </summary>
        void updateItemColor(string orderNo, int id, int itemColor);

        /// <summary>
        /// 修改KDS状态
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="id"></param>
        /// <param name="Finished"></param>
        /// <param name="DoneQty"></param>
        void updateDoneStatus(string orderNo,int id,int Finished,decimal DoneQty);
    }
}
