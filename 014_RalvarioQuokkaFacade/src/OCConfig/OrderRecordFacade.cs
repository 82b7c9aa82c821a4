/*
 * Turns an approval request into one order record per item and saves the whole list in a single
 * call to the injected record service. Each record takes the order number and operator from the
 * request and IDNo from the item. It is stamped with the current local time.
 */
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.OCConfig
{
    
    public class OrderRecordFacade
    {
        [Inject]
        public IOrderRecordService OrderRecordService { get; set; }
        public void Record(OCApproveReq approveReq) {

            List<OrderRecord> orderRecordList = new List<OrderRecord>();
            foreach (OCApproveItem item in approveReq.OrderItems)
            {
                OrderRecord orderRecord = new OrderRecord();
                orderRecord.OrderNo = approveReq.OrderNo;
                orderRecord.IDNo = item.IDNo;

                // Only a negative Qty with VoidFlag true gives Delete, and only a positive Qty
                // with VoidFlag false gives Approve. A zero Qty or a mismatch such as Qty -1 with
                // VoidFlag false stays Default.
                string operateType = nameof(OrderOperateType.Default);
                if (item.Qty < 0 && item.VoidFlag == true)
                {
                    operateType = nameof(OrderOperateType.Delete);
                }
                if (item.Qty > 0 && item.VoidFlag == false)
                {
                    operateType = nameof(OrderOperateType.Approve);
                }
                orderRecord.OperateType = operateType;
                // The time is read separately for each item, so records in one call may differ
                // slightly.
                orderRecord.OperateDate = DateTime.Now;
                orderRecord.OperateBy = approveReq.OpName;
                orderRecordList.Add(orderRecord);
            }

            // An empty OrderItems still calls Record, passing an empty list.
            this.OrderRecordService.Record(orderRecordList);
        }
    }
}
