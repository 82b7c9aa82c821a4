/*
 * OrderHead storage for unpaid bills by table, searches, not-paid lists by bill kind, and lists by
 * booking numbers, time, team or bill numbers. It also has hold and unprinted lists, member views,
 * and targeted updates of paid info, printing, credit, invoice code, points, notify status,
 * voucher, guest info and amounts. Most updates take an orderNo and return bool; UpdatePaidInfo
 * and UpdateGuestInfo take a whole OrderHead instead. Invoice numbers come from GetNextInvoiceNo.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IOrderHeadRepository : IBaseRepository<OrderHead>
    {
        /// <summary>
        /// Takes the same tableNo and orderStartTime as IOrderService.GetUnpaidOrders, without its
        /// withItem flag.
        /// </summary>
        IEnumerable<OrderHead> ListUnpaidOrderHeadByDate(string tableNo, DateTime orderStartTime);

        /// <summary>
        /// 查询指定条件的订单信息
        /// </summary>
        /// <param name="searchField"></param>
        /// <returns></returns>
        IEnumerable<OrderHead> SearchOrders(Entity.OrderSearchField searchField);

        /// <summary>
        /// billKind is the [Flags] BillKindEnum, in which TableService is 0.
        /// </summary>
        IEnumerable<OrderHead> ListAllNotPaidOrders(DateTime startTime,BillKindEnum billKind);

        /// <summary>
        /// All booking numbers arrive in one string, as in IOrderService.ListOrderHByBookingNos.
        /// </summary>
        IEnumerable<OrderHead> ListOrderHByBookingNos(string bookingNos);

        IEnumerable<OrderHead> ListOrdersAfterSpecialTime(DateTime time);

        /// <summary>
        /// 修改账单付款信息
        /// </summary>
        /// <param name="orderHead"></param>
        /// <returns></returns>
        bool UpdatePaidInfo(OrderHead orderHead);

        /// <summary>
        /// 修改账单打印状态
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        bool UpdateOrderPrinted(string orderNo);

        /// <summary>
        /// 修改账单是否挂账
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="isCredit"></param>
        /// <returns></returns>
        bool UpdateOrderCredit(string orderNo,bool isCredit);

        /// <summary>
        /// Takes the invoice number as a string, the type GetNextInvoiceNo returns.
        /// </summary>
        bool UpdateOrderInvoiceCode(string orderNo, string invoiceNo);

        /// <summary>
        /// Its amounts run paid amount, surcharge, tips, then a non-nullable subGst. The
        /// service-level method takes subGst second and nullable.
        /// </summary>
        bool SubstractOrderPaidAmount(string orderNo, decimal subPaidAmount, decimal subSurcharge, decimal subTips, decimal subGst, DateTime buzUpdateAt, decimal subSpecialCharge);

        /// <summary>
        /// Takes the invoice initial and a date as a string, not a DateTime, and returns the number
        /// as a string.
        /// </summary>
        string GetNextInvoiceNo(string invoiceNoInitial,string dateStr);

        IEnumerable<VO.MerOrderNoVO> ListAllMerchantNotPointsUploadedOrderNo(DateTime startTime, DateTime endTime);

        bool UpdateOrderPointsUploaded(string orderNo);

        /// <summary>
        /// Hold单未打印账单
        /// </summary>
        IEnumerable<OrderHead> UnPrintHoldOrder(DateTime startTime, DateTime endTime);

        /// <summary>
        /// 非Hold单未打印账单
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        IEnumerable<OrderHead> UnPrintNormalOrder(DateTime startTime, DateTime endTime);

        /// <summary>
        /// Hold单账单
        /// </summary>
        IEnumerable<OrderHead> GetHoldOrders(DateTime startTime, DateTime endTime);

        /// <summary>
        /// 范围查询（时间）
        /// </summary>
        /// <param name="startTime"></param>
        /// <returns></returns>
        IEnumerable<OrderHead> GetRangeOrders(DateTime startTime);

        /// <summary>
        /// 查询今天已提交的账单
        /// </summary>
        /// <param name="startTime">账单开始时间</param>
        /// <returns></returns>
        IEnumerable<OrderHead> GetTodayOrders(DateTime startTime, PendingEnum? key);

        /// <summary>
        /// Team lookups: this overload and the string-only one return one OrderHead each.
        /// GerUnpaidOrdersByTeamNo returns a List, and GerOrdersByTeamNo returns an IEnumerable.
        /// </summary>
        OrderHead GerOrderByTeamNo(DateTime orderStartTime, string teamNo);

        List<OrderHead> GerUnpaidOrdersByTeamNo(DateTime orderStartTime, string teamNo);

        OrderHead GerOrderByTeamNo(string teamNo);

        /// <summary>
        /// Takes a single head, while IOrderItemRepository.SpeedInsert takes a List of lines.
        /// </summary>
        void SpeedInsert(OrderHead orderHead);

        bool UpdateOrderNotifyStatus(string orderNo, OrderNotifyStatus status);

        void UpdateOrderCrmSeq(string orderNo, int crmSeq);

        /// <summary>
        /// Returns PushProcess entities from the PushCenter namespace and takes its start as a
        /// string date.
        /// </summary>
        IEnumerable<Entity.PushCenter.PushProcess> GetNoPushData(string startDate);
        void UpdateGuestInfo(OrderHead orderHead);

        /// <summary>
        /// Accepts any IEnumerable of bill numbers, while ListPids needs a List&lt;string&gt;.
        /// </summary>
        IEnumerable<OrderHead> ListOrdersByOrderNos(IEnumerable<string> orderNos);

        void UpdateOrderSourceType(string orderNo,int sourceType);

        /// <summary>
        /// Returns long PIds for a list of bills; IOrderItemRepository.ListPidsByOrderNos takes the
        /// same list type.
        /// </summary>
        IEnumerable<long> ListPids(List<string> orderNos);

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
        bool ResetCurrentPoints(string orderNo);
        /// <summary>
        /// Returns void, while ResetCurrentPoints above returns bool here even though the service's
        /// ResetCurrentPoints is void.
        /// </summary>
        void UpdateAmount(string orderNo, decimal amount);
        IEnumerable<OrderHead> GerOrdersByTeamNo(DateTime orderStartTime, string teamNo);

        /// <summary>
        /// These three updates each take decimals for one orderNo and return bool.
        /// </summary>
        bool UpdatePointMultiplierAmount(string orderNo, decimal pointMultiplierAmount);

        bool UpdateRefundPointMultiplierAmount(string orderNo, decimal refundPointMultiplierAmount);

        bool UpdateDepositAndPointsBalance(string orderNo, decimal depositBalance, decimal pointsBalance);

        /// <summary>
        /// 查询账单时间后有会员的账单
        /// </summary>
        /// <param name="orderStartTime"></param>
        /// <returns></returns>
        IEnumerable<OrderHead> ListOrdersWithMember(DateTime orderStartTime);

        /// <summary>
        /// 根据账单编号查询会员账单
        /// </summary>
        /// <param name="orderNos"></param>
        /// <returns></returns>
        IEnumerable<VO.OrderMemberVO> ListOrderMembersByOrderNos(IEnumerable<string> orderNos);

        /// <summary>
        /// 查询会员账单
        /// </summary>
        /// <param name="orderStartTime"></param>
        /// <returns></returns>
        IEnumerable<VO.OrderMemberVO> ListOrderMembersWithMember(DateTime orderStartTime);

        /// <summary>
        /// Bill numbers of the orders dated from dateFrom to dateTo, both inclusive.
        /// </summary>
        IEnumerable<string> ListOrderNosByOrderDate(DateTime dateFrom, DateTime dateTo);
    }
}
