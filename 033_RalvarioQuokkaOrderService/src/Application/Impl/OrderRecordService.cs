/*
 * Saves order records by handing the whole list to the injected repository's BatchAdd in one call,
 * without opening a unit of work here.
 */
using System.Collections.Generic;
using Ninject;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class OrderRecordService : IOrderRecordService
    {
        [Inject]
        public IOrderRecordRepository OrderRecordRepository { get; set; }

        public void Record(List<OrderRecord> orderRecords)
        {
            OrderRecordRepository.BatchAdd(orderRecords);
        }
    }
}
