using Ralvario.Quokka.Online.Service.Dommain.OnlineOrder.Enums;

namespace Ralvario.Quokka.Online.Service.Application;

using Dommain.OnlineOrder;
using Commands;
using Queries.OnlineOrder;
using Ralvario.Infrastructure.Common.Entities;

/// <summary>
/// Online-order contract: listing, detail, status changes, refunds, sync monitoring and table
/// usage.
/// </summary>
public interface IOnlineOrderService
{
    /// <summary>
    /// 在线单列表
    /// </summary>
    /// <param name="orderSn"></param>
    /// <returns></returns>
    RespMessage<ItemListRecord<OrderBriefInfoDTO>> ListOnlineOrder(string orderSn, string pickUpNo, int? orderMethod, int? mealType,
        int? processStatus, int? orderStatus, DateTime? startDate, DateTime? endDate);

    /// <summary>
    /// 查看订单详情
    /// </summary>
    /// <param name="orderSn"></param>
    /// <returns></returns>
    RespMessage<ReceiveOrderInfoDTO> OrderDetail(string orderSn);

    /// <summary>
    /// 接单/拒单/堂食、外带改状态
    /// </summary>
    /// <param name="changeOrderStatusRequest"></param>
    /// <returns></returns>
    RespMessage<String> ChangeOrderStatus(ChangeOrderStatusRequest changeOrderStatusRequest);

    /// <summary>
    /// 获取待处理订单列表
    /// </summary>
    /// <returns></returns>
    RespMessage<ItemListRecord<OrderBriefInfoDTO>> TodoOrderList(bool autoTake);

    /// <summary>
    /// 在线单与订单数据同步监控
    /// </summary>
    /// <returns></returns>
    RespMessage<String> OrderMonitor(OnlineOrderMonitorRequest orderMonitor);

    /// <summary>
    /// 拒绝订单
    /// </summary>
    /// <param name="orderSn"></param>
    /// <param name="reason"></param>
    /// <returns></returns>
    RespMessage<string> RejectOrder(string orderSn, string? reason, string? operatedBy);

    /// <summary>
    /// 点单订单退单
    /// </summary>
    /// <param name="orderSn"></param>
    /// <param name="reason"></param>
    /// <param name="operatedBy"></param>
    /// <returns></returns>
    RespMessage<string> CancelOrder(string orderSn, string? reason, string? operatedBy);

    /// <summary>
    /// 商品出餐完成
    /// </summary>
    /// <param name="orderNo"></param>
    /// <param name="approveItems"></param>
    /// <returns></returns>
    RespMessage<string> ApproveItems(string orderNo, string orderSn, List<OnlineOrderApproveItemReq> approveItems, string? operatedBy, string? teamTables);

    /// <summary>
    /// 在线订餐简单数据同步监控
    /// </summary>
    /// <param name="monitorReq"></param>
    /// <returns></returns>
    RespMessage<string> OrderSimpleDataSyncMonitor(OnlineOrderSimpleDataMonitorReq monitorReq);

    /// <summary>
    /// 在线订餐数据同步监控
    /// </summary>
    /// <param name="monitorReq"></param>
    /// <returns></returns>
    RespMessage<string> OrderSyncMonitor(OnlineOrderMonitorReq monitorReq);

    /// <summary>
    /// 查询客户常用收货地址
    /// </summary>
    /// <param name="customerId"></param>
    /// <returns></returns>
    RespMessage<ItemListRecord<CustomerAddressDTO>> GetCustomerAddress(string customerId);

    /// <summary>
    /// 查询在线单退单申请
    /// </summary>
    /// <returns></returns>
    RespMessage<ItemListRecord<OnlineRefundApplyDTO>> ListOnlineRefundApply();

    /// <summary>
    /// 在线单已开票退单接口回调
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    RespMessage<string> OnlineRefundCallBack(OnlineRefundCallBackReq request);

    /// <summary>
    /// 同步桌台使用状态
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    RespMessage<string> SyncOnlineTableUsed(OnlineTableUsedReq request);

    /// <summary>
    /// Lists the order source types; see OrderSourceTypeEnum for the shared values.
    /// </summary>
    RespMessage<ItemListRecord<OnlineOrderSourceTypeDTO>> getOnlineOrderSourceTypes(OnlineOrderSourceTypeReq req);

    /// <summary>
    /// Returns the last sync date for order source types as a string.
    /// </summary>
    RespMessage<String> GetOnlineOrderSourceTypeSyncDate();
}
