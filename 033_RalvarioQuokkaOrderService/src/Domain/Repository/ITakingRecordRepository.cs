/*
 * Declares lookups for TakingRecord entries. It returns a list filtered by a TakingRecordQC query
 * object, one record for a supplied current time, and two single-record queries over a start/end
 * window.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Facade.Dtos;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface ITakingRecordRepository : IBaseRepository<TakingRecord>
    {
        /// <summary>
        /// 根据时间段查询取号记录
        /// </summary>
        List<TakingRecord> listTakingRecords(TakingRecordQC qc);
        //查询最近一次取号记录
        TakingRecord GetLastTakingRecord(DateTime now);
        //取号机
        TakingRecord GetTakingFromBuz(DateTime startTime, DateTime endTime);
        //分时销售
        TakingRecord GetTakingSalesFromBuz(DateTime startTime, DateTime endTime);
    }
}
