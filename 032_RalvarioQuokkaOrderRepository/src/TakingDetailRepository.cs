/*
 * Supplies the column list for the TakingDetail repository: batch, payment method, the counted,
 * recorded and difference amounts, payment and refund counts, refund amount, and creation fields.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository;
public class TakingDetailRepository : BaseRepository<TakingDetail>, ITakingDetailRepository
{
    public override string[] ListColumns()
    {
        return new List<string>()
        {
               "ID",
               "BatchId",
               "PayBy",
               "CountedAmount",
               "RecordedAmount",
               "DifferenceAmount",
               "PaymentCount",
               "RefundCount",
               "RefundAmount",
               "CreateAt",
               "CreateBy",
        }.ToArray();
    }
}
