/*
 * Queues SyncBusDataTable rows that mark business records as changed, and passes listing and
 * cleanup queries through to ISyncBusDataTableRepository. Each add method builds a row with Status
 * 0, OptionType "UPDATE" and the current local time. Each row is keyed by a BusName string, a
 * BusNo such as an order number, booking number or item code, and a BusTypeEnum value. The order
 * method reads OnlineOrderReceiverRepository, which Ninject injects as a property, so that
 * property must be set before addOrderSyncBusData runs.
 */
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class SyncBusDataTableService : BaseService<SyncBusDataTable, ISyncBusDataTableRepository>, ISyncBusDataTableService
    {
        [Inject]
        public IOnlineOrderReceiverRepository OnlineOrderReceiverRepository { get; set; }
        public IEnumerable<SyncBusDataTable> ListSyncChangeDataByBusNo(string busName, string busNo)
        {
            return GetRepository().ListSyncChangeDataByBusNo(busName, busNo);
        }

        public IEnumerable<SyncBusDataTable> ListChangeDataByTime(string busName, DateTime startTime, DateTime endTime)
        {
            return GetRepository().ListChangeDataByTime(busName, startTime, endTime);
        }

        /// <summary>
        /// Forwards to the repository's ListPartionBusData with the busType and the time window
        /// unchanged.
        /// </summary>
        public IEnumerable<SyncBusDataTable> ListPartionNotSyncBusData(string busName, int busType, DateTime startTime, DateTime endTime)
        {
            return GetRepository().ListPartionBusData(busName, busType, startTime, endTime);
        }

        public IEnumerable<SyncBusDataTable> ListSyncBusDataNotSuccessBefor(string busName, string busNo, long buzId)
        {
            return GetRepository().ListSyncChangeDataNotSuccessBefor(busName, busNo, buzId);
        }


        /// <summary>
        /// Adds zero, one or two rows. An Online row is added when the order is linked to an online
        /// order with a non-empty OnlineOrderId. A Booking row is added when BookingNo is non-empty
        /// and is not the literal text "NULL". Example: an online order that also carries a booking
        /// number gets both rows, each with BusNo set to the order number.
        /// </summary>
        public void addOrderSyncBusData(OrderHead orderHead)
        {
            var onlineOrder = OnlineOrderReceiverRepository.SelectOnlineOrderByOrderNo(orderHead.OrderNo);
            if (onlineOrder != null && !string.IsNullOrEmpty(onlineOrder.OnlineOrderId))
            {
                SyncBusDataTable sd = new SyncBusDataTable()
                {
                    BusName = "Order",
                    BusNo = orderHead.OrderNo,
                    BusType = (int)BusTypeEnum.Online,
                    Status = 0,
                    OptionType = "UPDATE",
                    CreateAt = DateTime.Now
                };
                sd.AutoSetupID(); 
                GetRepository().Add(sd);
            }
            if (!string.IsNullOrEmpty(orderHead.BookingNo) && orderHead.BookingNo != "NULL")
            {
                GetRepository().Add(new SyncBusDataTable()
                {
                    BusName = "Order",
                    BusNo = orderHead.OrderNo,
                    BusType = (int)BusTypeEnum.Booking,
                    Status = 0,
                    OptionType = "UPDATE",
                    CreateAt = DateTime.Now
                });
            }

        }

        /// <summary>
        /// Always adds exactly one TableUsed row for the order, whatever its online or booking
        /// links are.
        /// </summary>
        public void addTableUsedSyncBusData(OrderHead orderHead) 
        {
            SyncBusDataTable sd = new SyncBusDataTable()
            {
                BusName = "TableUsed",
                BusNo = orderHead.OrderNo,
                BusType = (int)BusTypeEnum.Table,
                Status = 0,
                OptionType = "UPDATE",
                CreateAt = DateTime.Now
            };
            sd.AutoSetupID(); 
            GetRepository().Add(sd);
        }
        /// <summary>
        /// Keys the row by booking number rather than by order number, under BusName "BookTable".
        /// </summary>
        public void addBookingSyncBusData(string bookingNo)
        {
            GetRepository().Add(new SyncBusDataTable()
            {
                BusName = "BookTable",
                BusNo = bookingNo,
                BusType = (int)BusTypeEnum.Booking,
                Status = 0,
                OptionType = "UPDATE",
                CreateAt = DateTime.Now
            });
        }
        /// <summary>
        /// Keys the row by item code, under BusName "MenuItemStock" with the Menu bus type.
        /// </summary>
        public void addMenuItemStockSyncBusData(string itemCode)
        {
            SyncBusDataTable sd = new SyncBusDataTable()
            {
                BusName = "MenuItemStock",
                BusNo = itemCode,
                BusType = (int)BusTypeEnum.Menu,
                Status = 0,
                OptionType = "UPDATE",
                CreateAt = DateTime.Now
            };
            sd.AutoSetupID();
            GetRepository().Add(sd);
        }

        /// <summary>
        /// Passes the cutoff time to the repository's ClearData, which decides which rows are
        /// removed.
        /// </summary>
        public void ClearData(DateTime endTime)
        {
            GetRepository().ClearData(endTime);
        }
    }
}
