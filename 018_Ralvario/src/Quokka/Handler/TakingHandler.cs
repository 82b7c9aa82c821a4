/*
 * Builds, stores, looks up and prints balance records, which compare counted takings per payment
 * method with the amounts the business recorded over a time range. addTakingRecord pulls the
 * recorded figures and sales counts for the request's range from TakingService, merges them into
 * the submitted details, takes batch and detail IDs from the sequence repository, computes totals
 * and a per-person average, and saves the result. GetTakingFromBuz previews the figures from the
 * last saved record's end time up to now, and GetRecordByBatchID reloads a saved record and adds
 * derived totals.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Handler
{
    /// <summary>
    /// These handler methods return DTOs or a bool directly instead of wrapping them in response
    /// messages.
    /// </summary>
    public class TakingHandler : IRequestHandler
    {
        [Inject]
        public ITakingService TakingService { get; set; }
        [Inject]
        public ISequenceRepository SequenceRepository { get; set; }
        [Inject]
        public PrintFacade PrintFacade { get; set; }

        /// <summary>
        /// 获取Balance记录
        /// </summary>
        public IList<TakingRecordDTO> QueryTakingRecords(TakingRecordQC qc)
        {
            return EntityUtils.MapperList<TakingRecord, TakingRecordDTO>(TakingService.listTakingRecords(qc));
        }


        /// <summary>
        /// 添加Balance记录
        /// </summary>
        public TakingRecordDTO addTakingRecord(TakingRecordReq req)
        {
            
            //获取销售额度
            TakingRecord rsaleDetail = TakingService.GetTakingFromBuz(req.StartTime, req.EndTime);

            TakingRecordDTO dtoSaleDetail = new TakingRecordDTO();
            dtoSaleDetail.StartTime = req.StartTime;
            dtoSaleDetail.EndTime = req.EndTime;
            dtoSaleDetail.CreateBy = req.StaffName;
            dtoSaleDetail.MachineID = req.MachineID;
            dtoSaleDetail.CreateAt = DateUtils.NowTime;

            // Each call draws a new value from the TAKING_RECORD sequence, and the loop below
            // copies this BatchID onto every detail.
            dtoSaleDetail.BatchID = (int)SequenceRepository.GetNextLongSequence(QuokkaStaticConfig.DeployType, "TAKING_RECORD", "", 5);
            dtoSaleDetail.Details = req.Details;
                // Each submitted detail is matched by PayBy against the recorded figures for the
                // same period.
                foreach(TakingDetail detail in dtoSaleDetail.Details)
                {

                    detail.BatchId = dtoSaleDetail.BatchID;
                    // 获取当前
                    var currDetail = rsaleDetail.Details.Where(x => x.PayBy == detail.PayBy).FirstOrDefault();
                    // A detail whose payment method has no recorded figures keeps its submitted
                    // amounts and counts.
                    if (currDetail != null)
                    {
                        detail.PaymentCount = currDetail.PaymentCount;
                        detail.RefundAmount = currDetail.RefundAmount;
                        detail.RefundCount = currDetail.RefundCount;
                        // The difference is counted minus recorded, so 95.00 counted against
                        // 100.00 recorded gives -5.00; it uses the recorded value before
                        // RecordedAmount is overwritten below.
                        detail.DifferenceAmount = detail.CountedAmount - currDetail.RecordedAmount;
                        detail.PaymentCount = currDetail.PaymentCount;
                        detail.RecordedAmount = currDetail.RecordedAmount;
                    }
                    detail.CreateAt = DateUtils.NowTime;
                    detail.CreateBy = req.StaffName;
                    // Every detail gets its own ID from a separate TAKING_DETAIL sequence.
                    detail.ID = (int)SequenceRepository.GetNextLongSequence(QuokkaStaticConfig.DeployType, "TAKING_DETAIL", "", 5);
                }

            // These totals sum the submitted details only, so a payment method the system recorded
            // but nobody submitted is left out here yet still counts in SalesAmount below.
            dtoSaleDetail.TotalRecordedAmount = dtoSaleDetail.Details.Sum(x => x.RecordedAmount);
                dtoSaleDetail.TotalCountedAmount = dtoSaleDetail.Details.Sum(x => x.CountedAmount);

                // Refund and sales totals sum every recorded payment method, not just the
                // submitted ones.
                dtoSaleDetail.RefundAmount = rsaleDetail.Details.Sum(x => x.RefundAmount);
                dtoSaleDetail.SalesAmount = rsaleDetail.Details.Sum(x => x.RecordedAmount);
                
                //获取销售数量
                TakingRecord rCustomeCount = TakingService.GetTakingSalesFromBuz(req.StartTime, req.EndTime);

                // Counts, discount and GST come from a second query over the same time range.
                dtoSaleDetail.NumberOfSales = rCustomeCount.NumberOfSales;
                dtoSaleDetail.DiscountAmount = rCustomeCount.DiscountAmount;
                dtoSaleDetail.RefundNumber = rCustomeCount.RefundNumber;
                dtoSaleDetail.Gst = rCustomeCount.Gst;
                //算每客均价
                if(rCustomeCount.Persons > 0)
                {
                    // The average is rounded to two places, so 250.00 in sales over 3 persons
                    // gives 83.33.
                    dtoSaleDetail.SalesAverage = Math.Round(dtoSaleDetail.SalesAmount / rCustomeCount.Persons, 2);
                }else
                {
                    // With no persons recorded, the average falls back to the whole sales amount,
                    // which avoids dividing by zero.
                    dtoSaleDetail.SalesAverage = dtoSaleDetail.SalesAmount;

                }
           

            // The same DTO is saved and then returned, now carrying the assigned IDs and all
            // computed totals.
            TakingService.addTakingRecord(dtoSaleDetail);
            return dtoSaleDetail;
        }

        /// <summary>
        /// 打印
        /// </summary>
        public bool PrintRecord(int batchID, string machineID)
        {
            var record = TakingService.GetRecordByBatchID(batchID);
            PrintFacade.PrintTakingRecord(record, machineID);
            // Returns true without reading any result from the print call.
            return true;
        }

        public TakingRecordDTO GetRecordByBatchID(int batchID)
        {
            TakingRecordDTO record = EntityUtils.Mapper<TakingRecord, TakingRecordDTO>(TakingService.GetRecordByBatchID(batchID));
            decimal sumAmount = 0;
            foreach (var detail in record.Details)
            {
                // Refunds are added back onto the recorded amount, so recorded 80 with refunds of
                // 20 gives a full amount of 100.
                detail.FullRecordedAmount = detail.RecordedAmount + detail.RefundAmount;
                sumAmount = sumAmount + detail.RecordedAmount;

            }
            // TotalSumAmount sums RecordedAmount alone, without the refunds added into
            // FullRecordedAmount.
            record.TotalSumAmount = sumAmount;

            return record;
        }

        public TakingRecordDTO GetTakingFromBuz()
        {
            DateTimeFormatInfo dtFormat = new DateTimeFormatInfo();
            dtFormat.ShortDatePattern = "yyyy-MM-dd HH:mm:ss";
            // When no record has been saved yet, a fixed early start time is used, so the first
            // preview covers all earlier business.
            DateTime preEndTime = Convert.ToDateTime("2010-01-01 00:00:00", dtFormat);
            TakingRecord preRecord = TakingService.GetLastTakingRecord();
            if(preRecord != null)
            {
                // Later previews start where the last saved record ended, so consecutive records
                // cover adjoining periods.
                preEndTime = preRecord.EndTime;
            }

            DateTime curTime = DateUtils.NowTime;
            //获取销售额度
            TakingRecord auidtDetail = TakingService.GetTakingFromBuz(preEndTime, curTime);

            // The range is written back onto the result, so the caller sees exactly which period
            // was summed.
            auidtDetail.StartTime = preEndTime;
            auidtDetail.EndTime = curTime;

            return EntityUtils.Mapper<TakingRecord, TakingRecordDTO>(auidtDetail);
        }
    }
}
