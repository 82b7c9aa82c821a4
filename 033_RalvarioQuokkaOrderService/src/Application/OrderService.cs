/*
 * Declares the application-layer contracts for orders and the records around them. IOrderService
 * reads, checks out, merges, refunds and updates OrderHead bills. The other interfaces cover
 * change-sync and bus-sync rows, pay-outs, received payments (RecvAcct), team orders and taking
 * records. Every interface here except IOrderService and ITakingService extends IBaseService<T>
 * for its own entity and adds queries on top of it. Bills are named by a string orderNo
 * throughout, and many lookups take an orderStartTime or a start and end time to bound the search.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.VO;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Infrastructure.Platform;

namespace Ralvario.Quokka.Order.Service.Application
{
    /// <summary>
    /// Most methods name a bill by its string orderNo, a table by tableNo or a team by teamNo. The
    /// optional withItem defaults declared here apply to any call made through this interface,
    /// whatever an implementing class declares, because C# takes optional values from the
    /// compile-time declaration.
    /// </summary>
    public interface IOrderService
    {
        /// <summary>
        /// 获取当前未买单的账单
        /// </summary>
        /// <returns></returns>
        OrderHead GetUnpaidLasteastOrderNo(string tableNo, DateTime orderStartTime, bool withItem = false);

        /// <summary>
        /// 获取全部未买单账单
        /// </summary>
        /// <param name="tableNo"></param>
        /// <param name="orderStartTime"></param>
        /// <param name="withItem"></param>
        /// <returns></returns>
        IEnumerable<OrderHead> GetUnpaidOrders(string tableNo, DateTime orderStartTime, bool withItem);

        /// <summary>
        /// 根据账单号获取账单信息
        /// </summary>
        /// <returns></returns>
        OrderHead GetOrderByOrderNo(string orderNo);
        /// <summary>
        /// 结零保存（已买单账单）
        /// </summary>
        /// <param name="balanceHead"></param>
        OrderHead Balance(BalanceHead balanceHead);

        /// <summary>
        /// CheckOut and CheckOutCheck take the same PayCommand and splitCheckOut flag. CheckOut
        /// adds autoPrintInvoice and invoiceInitial, the same invoice pair that OnlineOrderCheckOut
        /// takes.
        /// </summary>
        OrderHead CheckOut(PayCommand payCommand, bool splitCheckOut, bool autoPrintInvoice, string invoiceInitial);
        /// <summary>
        /// Returns an OrderHead like CheckOut but takes no invoice arguments.
        /// </summary>
        OrderHead CheckOutCheck(PayCommand payCommand, bool splitCheckOut);

        /// <summary>
        /// 修改账单打印状态
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        bool UpdateOrderPrinted(string orderNo);

        /// <summary>
        /// Takes an invoiceInitial and returns a string. IOrderHeadRepository offers
        /// GetNextInvoiceNo, which takes an initial plus a date string, and UpdateOrderInvoiceCode,
        /// which takes an orderNo and invoiceNo and returns bool.
        /// </summary>
        string InitOrderInvoiceCode(string orderNo, string invoiceInitial);

        /// <summary>
        /// 修改账单是否挂账
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="isCredit"></param>
        /// <returns></returns>
        bool UpdateOrderCredit(string orderNo, bool isCredit);

        /// <summary>
        /// The amounts come in the order paid amount, nullable GST, surcharge, tips, then
        /// buzUpdateAt and special charge. IOrderHeadRepository.SubstractOrderPaidAmount takes
        /// surcharge and tips before a non-nullable subGst. Code that passes one to the other must
        /// reorder the arguments and settle a null GST first.
        /// </summary>
        bool SubstractOrderPaidAmount(string orderNo, decimal subPaidAmount, decimal? subGst, decimal subSurcharge, decimal subTips, DateTime buzUpdateAt, decimal subSpecialCharge);


        /// <summary>
        /// 修改账单菜品打印状态
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="IDStr"></param>
        /// <returns></returns>
        bool UpdateOrderItemPrinted(string orderNo, string IDStr);

        /// <summary>
        /// 修改账单下酒水单打印状态
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="IDStr"></param>
        /// <returns></returns>
        bool UpdateCheckListPrinted(string orderNo, string IDStr);

        /// <summary>
        /// 合并账单（菜品和付款金额合并）
        /// </summary>
        /// <param name="mergeOrderDTO"></param>
        /// <returns></returns>
        Tuple<OrderHead, OrderHead> MergeOrder(MergeOrderCommand mergeOrderDTO, FeeChargeCalculatePolicy configFeeChargeCalculateRule, string teamNo, string combinTableNos, out Dictionary<int, int> tarToSouINDoMap, out Dictionary<int, int> souNewToSouINDoMap);

        /// <summary>
        /// 账单查询
        /// </summary>
        /// <param name="searchField"></param>
        /// <returns></returns>
        IEnumerable<OrderHead> SearchOrders(OrderSearchField searchField);


        /// <summary>
        /// billKind is a BillKindEnum, which carries [Flags] and gives TableService the value 0 and
        /// each other kind one bit.
        /// </summary>
        IEnumerable<OrderHead> ListAllNotPaidOrders(DateTime startTime, BillKindEnum billKind);

        /// <summary>
        /// Returns MerOrderNoVO values rather than OrderHead for the start-to-end range, and
        /// IOrderHeadRepository declares the same signature.
        /// </summary>
        IEnumerable<MerOrderNoVO> ListAllMerchantNotPointsUploadedOrderNo(DateTime startTime, DateTime endTime);

        /// <summary>
        /// Takes a single time with no end bound, and IOrderHeadRepository declares the same query.
        /// </summary>
        IEnumerable<OrderHead> ListOrdersAfterSpecialTime(DateTime time);

        /// <summary>
        /// Returns bool, matching IOrderHeadRepository.UpdateOrderPointsUploaded.
        /// </summary>
        bool UpdateOrderPointsUploaded(string orderNo);

        /// <summary>
        /// Single-bill lookup by orderNo; GetOrderByOrderNoListWithNoItem is its list form.
        /// </summary>
        OrderHead GetOrderByOrderNoWithNoItem(string orderNo);


        /// <summary>
        /// 根据预定编号默认账单列表
        /// </summary>
        /// <param name="bookingNos"></param>
        /// <returns></returns>
        IEnumerable<OrderHead> ListOrderHByBookingNos(string bookingNos);

        /// <summary>
        /// 线上订单收银接口
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="paidAmount"></param>
        /// <param name="balanceDeduction"></param>
        /// <param name="credit"></param>
        /// <param name="autoPrintInvoice"></param>
        /// <param name="invoiceInitial"></param>
        /// <returns></returns>
        OrderHead OnlineOrderCheckOut(string orderNo, decimal paidAmount, decimal balanceDeduction, decimal surcharge, bool credit, bool autoPrintInvoice, string invoiceInitial);

        /// <summary>
        /// Returns a single OrderHead. IOnlineOrderReceiverRepository holds the receiver lookups
        /// both by online order id and by orderNo.
        /// </summary>
        OrderHead OrderHeadByOnlineOrderId(string orderNo);

        /// <summary>
        /// Takes the bill number as the parameter irderNo and returns bool.
        /// </summary>
        bool VoidAllOrderItems(string irderNo);

        /// <summary>
        /// Takes the item ids as one IDStr string, like UpdateOrderItemPrinted and
        /// UpdateCheckListPrinted, and returns bool.
        /// </summary>
        bool UpdateCourseOrderItemPrinted(string orderNo, string IDStr);

        /// <summary>
        /// 退款/退纯菜品接口
        /// </summary>
        /// <param name="payCommand"></param>
        /// <returns></returns>
        bool ReturnRecvAcct(PayCommand payCommand);

        /// <summary>
        /// Takes a List&lt;string&gt; of bill numbers and returns their heads; it is the list form
        /// of GetOrderByOrderNoWithNoItem.
        /// </summary>
        IEnumerable<OrderHead> GetOrderByOrderNoListWithNoItem(List<string> orderNoList);

        /// <summary>
        /// GerOrderByTeamNo and GetUpaidLasteastOrdersByTeamNo each return one OrderHead for a
        /// teamNo from orderStartTime on, while GerOrdersByTeamNo returns many. The repository has
        /// GerOrderByTeamNo overloads with and without the start time, and GerUnpaidOrdersByTeamNo
        /// returning a List.
        /// </summary>
        OrderHead GerOrderByTeamNo(DateTime orderStartTime, string teamNo, bool withItem = false);
        OrderHead GetUpaidLasteastOrdersByTeamNo(DateTime orderStartTime, string teamNo, bool withItem = false);

        /// <summary>
        /// Takes the refund as a RecvAcct and returns a BooleanResult rather than a plain bool.
        /// </summary>
        BooleanResult OrderRefund(RecvAcct refundRecvAcct, bool changeCredit = false);

        /// <summary>
        /// Returns an OrderHeadDraft; IOrderHeadDraftRepository.GetValidById takes the same orderNo
        /// string.
        /// </summary>
        OrderHeadDraft GetOrderDraftByOrderNo(string orderNo);

        /// <summary>
        /// The status is an OrderNotifyStatus: None, ReadyToCall or Notified.
        /// </summary>
        bool UpdateOrderNotifyStatus(string orderNo, OrderNotifyStatus status);

        void UpdateOrderCrmSeq(string orderNo, int crmSeq);

        /// <summary>
        /// Takes a set of bill numbers and returns strings; IOrderItemRepository.checkVoidItems has
        /// the same shape.
        /// </summary>
        IEnumerable<string> checkVoidItems(IEnumerable<string> zeroOrderNos);

        /// <summary>
        /// 修改账单的优惠券信息
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="VoucherId"></param>
        /// <param name="VoucherDiscount"></param>
        /// <param name="VoucherAmount"></param>
        void UpdateOrderVoucher(string orderNo, string VoucherId, decimal VoucherDiscount, decimal VoucherAmount);

        /// <summary>
        /// 清除当前账单的积分信息
        /// </summary>
        /// <param name="orderNo"></param>
        void ResetCurrentPoints(string orderNo);

        /// <summary>
        /// Takes one decimal for the bill and returns void, as the repository method of the same
        /// name does.
        /// </summary>
        void UpdateAmount(string orderNo, decimal amount);

        IEnumerable<OrderHead> GerOrdersByTeamNo(DateTime orderStartTime, string teamNo, bool withItem = false);
    }

    /// <summary>
    /// Change-sync rows looked up by table name and business number (busNo), on top of
    /// IBaseService&lt;SyncChangeDataTable&gt;.
    /// </summary>
    public interface ISyncChangeDataTableService : IBaseService<SyncChangeDataTable>
    {
        /// <summary>
        /// ListSyncChangeDataByBusNo and ListAllSyncChangeDataByBusNo take the same tableName and
        /// busNo and differ only in name here.
        /// </summary>
        IEnumerable<SyncChangeDataTable> ListSyncChangeDataByBusNo(string tableName, string busNo);

        IEnumerable<SyncChangeDataTable> ListAllSyncChangeDataByBusNo(string tableName, string busNo);

        IEnumerable<SyncChangeDataTable> ListChangeDataByTime(string tableName, DateTime startTime, DateTime endTime);

        IEnumerable<SyncChangeDataTable> ListSyncInsertChangeData();

        /// <summary>
        /// busType is a plain int, and the start and end times bound the search.
        /// </summary>
        IEnumerable<SyncChangeDataTable> ListPartionNotSyncChangeData(string tableName, int busType, DateTime startTime, DateTime endTime);

        /// <summary>
        /// Takes the same tableName, busNo and long buzId as ListSyncChangeDataNotSuccessBefor
        /// below, and returns nothing.
        /// </summary>
        void UpdateSyncChangeDateSuccessBefor(string tableName, string busNo, long buzId);

        IEnumerable<SyncChangeDataTable> ListSyncChangeDataNotSuccessBefor(string tableName, string busNo,
            long buzId);

        /// <summary>
        /// The order add method takes a whole OrderHead, while the booking one takes only a
        /// bookingNo string.
        /// </summary>
        void addOrderSyncChangeData(OrderHead orderHead);
        void addBookingSyncChangeData(string bookingNo);
    }

    /// <summary>
    /// Bus-sync rows, with queries like the change-sync service plus its own add methods for table
    /// use and menu item stock, and a clear-up.
    /// </summary>
    public interface ISyncBusDataTableService : IBaseService<SyncBusDataTable>
    {
        IEnumerable<SyncBusDataTable> ListSyncChangeDataByBusNo(string tableName, string busNo);

        IEnumerable<SyncBusDataTable> ListChangeDataByTime(string tableName, DateTime startTime, DateTime endTime);

        IEnumerable<SyncBusDataTable> ListPartionNotSyncBusData(string tableName, int busType, DateTime startTime,
            DateTime endTime);

        /// <summary>
        /// Its first parameter is busName where the change-sync ListSyncChangeDataNotSuccessBefor
        /// takes tableName.
        /// </summary>
        IEnumerable<SyncBusDataTable> ListSyncBusDataNotSuccessBefor(string busName, string busNo, long buzId);

        void addOrderSyncBusData(OrderHead orderHead);
        void addBookingSyncBusData(string bookingNo);
        /// <summary>
        /// addTableUsedSyncBusData takes an OrderHead, while addMenuItemStockSyncBusData takes only
        /// an itemCode string.
        /// </summary>
        void addTableUsedSyncBusData(OrderHead orderHead);
        void addMenuItemStockSyncBusData(string itemCode);
        /// <summary>
        /// Takes only an end time, with no start.
        /// </summary>
        void ClearData(DateTime endTime);
    }

    /// <summary>
    /// Pay-out records listed by a start and end time; IPayOutRepository declares the same
    /// ListPayOut.
    /// </summary>
    public interface IPayOutService : IBaseService<PayOut>
    {
        IEnumerable<PayOut> ListPayOut(DateTime startTime, DateTime endTime);
    }

    /// <summary>
    /// Received payments (RecvAcct) per bill, on top of IBaseService&lt;RecvAcct&gt;, with change,
    /// append, clear, cash-total and list methods.
    /// </summary>
    public interface IRecvAcctService : IBaseService<RecvAcct>
    {
        /// <summary>
        /// 修改付款方式
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        bool UpdateOrderPayment(UpdateAcctCommand command);

        /// <summary>
        /// 添加 订单支付
        /// </summary>
        /// <param name="recvAcct"></param>
        void Append(RecvAcct recvAcct);

        /// <summary>
        /// 清空RecvAcct
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        bool RemoveOrderPayment(string orderNo);

        /// <summary>
        /// 根据时间段获取现金总额
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        decimal GetCashAmount(DateTime startTime, DateTime endTime);

        /// <summary>
        /// Filters one bill's payments by a payBy string.
        /// </summary>
        IEnumerable<RecvAcct> ListRecvAcctByPayBy(string orderNo, string payBy);

        /// <summary>
        /// 获取某个账单的全部付款信息
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        IEnumerable<RecvAcct> ListOrderRecvAcct(string orderNo);

        /// <summary>
        /// Selects one bill's payments by their int IDNos, passed as a List.
        /// </summary>
        IEnumerable<RecvAcct> ListOrderRecvAcctByIDNos(string orderNo, List<int> IDNOs);
    }

    /// <summary>
    /// Team orders on top of IBaseService&lt;TeamsOrder&gt;; FinishTeams takes a teamNo and returns
    /// a BooleanResult.
    /// </summary>
    public interface ITeamsOrderService : IBaseService<TeamsOrder>
    {
        /// <summary>
        /// 设置团单账单和追加账单为已结账
        /// </summary>
        /// <param name="teamNo"></param>
        /// <returns></returns>
        BooleanResult FinishTeams(string teamNo);
    }


    /// <summary>
    /// Taking records: add and list methods with lowercase names, the last record, one record by
    /// int batchID, and two lookups that return a TakingRecord for a start and end time.
    /// </summary>
    public interface ITakingService
    {
        void addTakingRecord(TakingRecord entity);
        List<TakingRecord> listTakingRecords(TakingRecordQC qc);
        TakingRecord GetLastTakingRecord();
        /// <summary>
        /// GetTakingFromBuz and GetTakingSalesFromBuz take the same time range and each return a
        /// single TakingRecord.
        /// </summary>
        TakingRecord GetTakingFromBuz(DateTime startTime, DateTime endTime);
        TakingRecord GetTakingSalesFromBuz(DateTime startTime, DateTime endTime);
        TakingRecord GetRecordByBatchID(int batchID);
    }
}
