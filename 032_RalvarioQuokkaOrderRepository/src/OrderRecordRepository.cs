/*
 * Maps order record rows (order number, item ID, operation type, date and operator) through the
 * base repository, declaring only the columns it uses.
 */
using Dapper;
using Ralvario.Quokka.Order.Service;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Common;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Repository
{
    public class OrderRecordRepository : BaseRepository<OrderRecord>, IOrderRecordRepository
    {
        public override string[] ListColumns() => new string[] { "OrderNo", "IDNo", "OperateType", "OperateDate", "OperateBy" };
    }
}
