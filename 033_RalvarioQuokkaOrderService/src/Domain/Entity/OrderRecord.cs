/*
 * Records one operation on an order in the orderOpRecord table: the order number as id, an
 * optional item IDNo, the operation type, its time and who performed it.
 */
using Ralvario.Infrastructure.Common.DDD;
using System;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("orderOpRecord")]
    public class OrderRecord: AbstractBaseEntity
    {
        [IdField]
        public string OrderNo { get; set; } // 订单号

        public int? IDNo { get; set; } // 品项ID

        public string OperateType {get;set;} //操作类型  退菜、修改数量的操作

        public DateTime OperateDate { get; set; } // 操作时间

        public string OperateBy { get; set; } // 操作人
    }
}
