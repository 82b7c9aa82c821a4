using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.VO;
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Order.Service.Application
{
    /// <summary>
    /// 厨显项目接口
    /// </summary>
    public interface IKitchenScreenService : IBaseService<KitchenScreen>
    {
        /// <summary>
        /// 根据订单和点单ID列表获取厨显项目列表
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="itemIDStr"></param>
        /// <returns></returns>
        IEnumerable<ScreenOrderItemVO> GetScreenOrderItemVOs(string orderNo, string itemIDStr);


        /// <summary>
        /// 批量保存厨显项目，这个方法用于结算或打印时保存厨显项目
        /// </summary>
        /// <param name="kitchenScreens">厨显项目集合</param>
        /// <param name="orderNo">订单号，可为null或空字符串</param>
        /// <param name="itemIDStr">点单ID列表，当orderNo有值时有效，如1,2,3,4等。可为空，表示挂单列表</param>
        void BatchSaveKitchenScreen(IEnumerable<KitchenScreen> kitchenScreens, string orderNo, string itemIDStr);


        /// <summary>
        /// 根据开始时间、截至时间和厨显号获取依序排列的厨显单号
        /// 表头 + 子明细
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="screenNumber"></param>
        /// <returns></returns>
        IEnumerable<KitchenScreenItemDataVO> GetKitchenScreenItemDatas(DateTime beginTime, int? screenNumber = null);


        /// <summary>
        /// 根据开始时间、截至时间和厨显号获取依序排列的厨显单号
        /// 厨显单号列表
        /// </summary>
        /// <param name="beginTime">开始时间</param>
        /// <param name="screenNumber">厨显号，为null表示不区分厨显号，有值表示仅对应的厨显号</param>
        /// <param name="onlyNotCompleteOrders">仅未完成的订单</param>
        /// <returns></returns>
        IEnumerable<string> ListKitchenScreenOrderNos(DateTime beginTime, int? screenNumber, bool onlyNotCompleteOrders);

        /// <summary>
        /// 根据门店号和单号获取依序排列的厨显单
        /// 子单
        /// </summary>
        /// <param name="screenNumber"></param>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        IEnumerable<KitchenScreenItemDataVO> GetKitchenScreenItemByOrderNo(int? screenNumber, string orderNo);

        /// <summary>
        /// 完成的厨显菜品
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="machineID"></param>
        /// <param name="idList"></param>
        /// <returns></returns>
        IList<KitchenDoneActivity> KitchenDoneItems(string orderNo, string machineID, IEnumerable<KitchenScreenDoneCommand> idList);


        /// <summary>
        /// 回单撤销点单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="commandList"></param>
        /// <returns></returns>
        bool KitchenRedoItems(string orderNo, IEnumerable<KitchenScreenRedoCommand> commandList);

        /// <summary>
        /// 获取设置开始时间内的菜品分类
        /// </summary> 
        IEnumerable<KDSItemSummaryVO> GetItemSummary(DateTime beginTime, int? screenId);

        /// <summary>
        /// 更新厨显已打印点单数量
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="IDStr"></param>
        /// <returns></returns>
        bool UpdateOrderItemPrinted(string orderNo, string IDStr);


        /// <summary>
        /// 更新厨显点单数量
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="IDStr"></param>
        /// <param name="qty"></param>
        /// <returns></returns>
        bool UpdateOrderItemQty(string orderNo, string IDStr, decimal qty);

        /// <summary>
        /// 更新厨显点单明细单准备呼叫
        /// </summary>
        /// <param name="orderNo">单号</param>
        /// <param name="IDStr">明细单</param>
        /// <param name="oncall">呼叫标识</param>
        /// <returns></returns>
        bool UpdateOrderItemOncall(string orderNo, string IDStr, bool oncall);
        /// <summary>
        /// 根据上次通知时间，厨显号查询待制作菜品数量
        /// </summary> 
        int CountNewAdded(string lastNotifyTime, string kdsName);

        /// <summary>
        ///  根据订单号批量删除相关菜品数据
        /// </summary>
        /// <param name="orderNo"></param>
        void RemoveByOrderNo(string orderNo);

        /// <summary>
        /// 获取厨房已制作菜品
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="screenNumber"></param>
        /// <returns></returns>
        IEnumerable<KitchenDoneItemVO> GetKitchenDoneItems(DateTime startTime, int screenNumber);
        
        /// <summary>
        /// 获取厨房已制作订单
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="doneAt"></param> 
        /// <param name="screenNumber"></param>
        /// <returns></returns>
        IEnumerable<KitchenDoneOrderVO> GetKDSDoneOrders(DateTime startTime, DateTime doneAt,int screenNumber);
        /// <summary>
        /// 清除厨显完成订单记录
        /// </summary>
        /// <param name="endDate">清除截止时间</param>
        void CleanLog(DateTime endDate);

        /// <summary>
        /// 同步菜品颜色
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="idNo"></param>
        /// <param name="itemColor"></param>
        /// <returns></returns>
        bool syncItemColor(string orderNo, int idNo, int itemColor);
    }
}
