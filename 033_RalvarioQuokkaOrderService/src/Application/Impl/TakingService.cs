/*
 * Stores and reads TakingRecord batches together with their TakingDetail lines.
 * ITakingRecordRepository handles the headers and the injected ITakingDetailRepository handles the
 * details. The other queries pass straight to the header repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ninject;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Facade.Dtos;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class TakingService : BaseService<TakingRecord, ITakingRecordRepository>, ITakingService
    {
        [Inject]
        public ITakingDetailRepository TakingDetailRepository { get; set; }
        
        public void addTakingRecord(TakingRecord entity)
        {
            // The header and its details are added inside one UnitOfWork, and Complete is reached
            // only when both adds return without throwing.
            using (var unitOfWork = new UnitOfWork())
            {
                GetRepository().Add(entity);
                TakingDetailRepository.BatchAdd(entity.Details);

                unitOfWork.Complete();
            }
        }

        public TakingRecord GetLastTakingRecord()
        {
           // Passes the current local time, so the lookup of the last record is made relative to
           // now.
           return GetRepository().GetLastTakingRecord(DateTime.Now);
        }
        
        public TakingRecord GetRecordByBatchID(int batchID)
        {
            var takingRecord = GetRepository().GetById(batchID);
            var details = TakingDetailRepository.ListByParentId(batchID);
            // Details are replaced only when at least one detail row exists; otherwise the record
            // keeps whatever Details GetById returned.
            if (details != null && details.Count() > 0)
            {
                takingRecord.Details = details.ToList();
            }
            return takingRecord;
        }
        
        public TakingRecord GetTakingFromBuz(DateTime startTime, DateTime endTime)
        {
            return GetRepository().GetTakingFromBuz(startTime, endTime);
        }

        public TakingRecord GetTakingSalesFromBuz(DateTime startTime, DateTime endTime)
        {
            return GetRepository().GetTakingSalesFromBuz(startTime, endTime);
        }

        public List<TakingRecord> listTakingRecords(TakingRecordQC qc)
        {
            return GetRepository().listTakingRecords(qc);
        }
    }
}
