/*
 * Records SyncChangeDataTable rows that name the database tables whose rows changed for a business
 * number, and passes listing and status queries through to ISyncChangeDataTableRepository. The
 * order method writes through the entity repository and only runs on SQL Server. The booking
 * method instead writes a hand-built SQL insert that is not gated by database type.
 * OnlineOrderReceiverRepository is property-injected by Ninject and is read only when an order is
 * recorded.
 */
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class SyncChangeDataTableService : BaseService<SyncChangeDataTable, ISyncChangeDataTableRepository>, ISyncChangeDataTableService
    {
        [Inject]
        public IOnlineOrderReceiverRepository OnlineOrderReceiverRepository { get; set; }
        public IEnumerable<SyncChangeDataTable> ListSyncChangeDataByBusNo(string tableName, string busNo)
        {
            return GetRepository().ListSyncChangeDataByBusNo(tableName, busNo);
        }

        public IEnumerable<SyncChangeDataTable> ListAllSyncChangeDataByBusNo(string tableName, string busNo)
        {
            return GetRepository().ListAllSyncChangeDataByBusNo(tableName, busNo);
        }

        public IEnumerable<SyncChangeDataTable> ListChangeDataByTime(string tableName, DateTime startTime, DateTime endTime)
        {
            return GetRepository().ListChangeDataByTime(tableName, startTime, endTime);
        }

        public IEnumerable<SyncChangeDataTable> ListSyncInsertChangeData()
        {
            return GetRepository().ListSyncInsertChangeData();
        }
        
        public IEnumerable<SyncChangeDataTable> ListPartionNotSyncChangeData(string tableName, int busType, DateTime startTime, DateTime endTime)
        {
            return GetRepository().ListPartionChangeData(tableName, busType, startTime, endTime);
        }

        /// <summary>
        /// Forwards the table name, business number and buzId unchanged; the repository decides
        /// which rows count as before buzId.
        /// </summary>
        public void UpdateSyncChangeDateSuccessBefor(string tableName, string busNo, long buzId)
        {
            GetRepository().UpdateSyncChangeDateSuccessBefor(tableName, busNo, buzId);
        }

        public IEnumerable<SyncChangeDataTable> ListSyncChangeDataNotSuccessBefor(string tableName, string busNo, long buzId)
        {
            return GetRepository().ListSyncChangeDataNotSuccessBefor(tableName, busNo, buzId);
        }

        /// <summary>
        /// Adds up to three rows, all keyed by the order number. OrderH and OrderI rows of the
        /// Online type are added when the order links to an online order with a non-empty
        /// OnlineOrderId. One OrderH row of the Booking type is added when BookingNo is non-empty
        /// and is not the text "NULL".
        /// </summary>
        public void addOrderSyncChangeData(OrderHead orderHead)
        {

            // Returns before any repository call, including the online-order lookup, for every
            // database type other than SQL Server.
            if (StaticConfig.Settings.DatabaseType != DatabaseTypeEnum.SqlServer)
            {
                return;
            }

            var onlineOrder = OnlineOrderReceiverRepository.SelectOnlineOrderByOrderNo(orderHead.OrderNo);
            if (onlineOrder != null && !string.IsNullOrEmpty(onlineOrder.OnlineOrderId))
            {

                GetRepository().Add(new SyncChangeDataTable()
                {
                    TableName = "OrderH",
                    TableBusNo = orderHead.OrderNo,
                    BusType = (int)BusTypeEnum.Online,
                    Status = 0,
                    OptionType = "UPDATE",
                    ExtensionJson = "",
                    CreateAt = DateTime.Now
                });

                GetRepository().Add(new SyncChangeDataTable()
                {
                    TableName = "OrderI",
                    TableBusNo = orderHead.OrderNo,
                    BusType = (int)BusTypeEnum.Online,
                    Status = 0,
                    OptionType = "UPDATE",
                    ExtensionJson = "",
                    CreateAt = DateTime.Now
                });
            
            }
            if (!string.IsNullOrEmpty(orderHead.BookingNo) && orderHead.BookingNo != "NULL")
            {
                GetRepository().Add(new SyncChangeDataTable()
                {
                    TableName = "OrderH",
                    TableBusNo = orderHead.OrderNo,
                    BusType = (int)BusTypeEnum.Booking,
                    Status = 0,
                    OptionType = "UPDATE",
                    ExtensionJson = "",
                    CreateAt = DateTime.Now
                });

            }

        }

        public void addBookingSyncChangeData(string bookingNo)
        {
            // Doubling each single quote keeps the value inside the quoted SQL literal, so A'1 is
            // written as 'A''1'. A null bookingNo stays null, and the concatenation then writes it
            // as an empty literal.
            var safeBookingNo = bookingNo?.Replace("'", "''");
            // The timestamp is local time written as 24-hour yyyy-MM-dd HH:mm:ss text, and every
            // other column is a fixed literal.
            GetRepository().execSql("insert into SyncChangeDataTable (TableName,TableBusNo,BusType,Status,OptionType, CreateAt) values('BookTable', '"
                + safeBookingNo + "', 1, 0, 'UPDATE', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'); ");
        }
    }
}
