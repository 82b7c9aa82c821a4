/*
 * OrderItem storage for bill lines, with paid-info, print, kitchen-send, approve, pending and
 * course-send updates. It also offers lookups by orderNo with ids, a time-range list carrying
 * PIds, and void-item and PId queries over several bills.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Dtos;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IOrderItemRepository : IBaseRepository<OrderItem>
    {
        void UpdateItemPaidInfo(IEnumerable<OrderItem> orderItems);

        /// <summary>
        /// The print and send updates take the line ids as one IDStr string, while the pending,
        /// course-send and ListByIdNos methods take them as a List&lt;int&gt;.
        /// </summary>
        bool UpdateCheckListPrinted(string orderNo,string IDStr);

        bool UpdateOrderItemPrinted(string orderNo, string IDStr);

        bool UpdateSendToKitchen(string orderNo, string IDStr);

        /// <summary>
        /// The online item ids also come as one string, beside the orderNo.
        /// </summary>
        IEnumerable<OrderItem> ListOnlieOrderItem(string orderNo, string onlineItemIds);

        bool UpdateCourseOrderItemPrinted(string orderNo, string IDStr);


        void SpeedInsert(List<OrderItem> orderItems);

        void UpdateApproveStatus(string orderNo, List<OrderItem> orderItems);
        /// <summary>
        /// The pending value is an ItemPendingStatus, whereas the course-send value below is a
        /// plain int.
        /// </summary>
        void UpdatePendingFlag(string orderNo, List<int> idNos, ItemPendingStatus value);
        void UpdateCourseSendFlag(string orderNo, List<int> idNos, int value);

        /// <summary>
        /// Returns OrderItemWithPIdDTO rows for the start and end time, not OrderItem entities.
        /// </summary>
        IEnumerable<OrderItemWithPIdDTO> ListByTime(DateTime startTime, DateTime endTime);

        IEnumerable<OrderItem> ListByIdNos(string orderNo, List<int> idNos);
        IEnumerable<string> checkVoidItems(IEnumerable<string> orderNoList);

        /// <summary>
        /// PIds of every item line of the given bills.
        /// </summary>
        IEnumerable<long> ListPidsByOrderNos(List<string> orderNos);
    }
}
