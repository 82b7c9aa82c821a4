/*
 * Declares a single Record operation that takes a whole batch of OrderRecord entries at once.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application
{
    public interface IOrderRecordService
    {
        void Record(List<OrderRecord> orderRecords);
    }
}
