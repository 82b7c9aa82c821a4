/*
 * Tracks one print request across repeated attempts. The constructor assigns a new GUID id and
 * sets CreateAt and UpdateAt to the same UTC time. SetTryPrint records each attempt's result and
 * refreshes UpdateAt. CanBePrinter combines a short cooldown with IsExpire to decide whether the
 * job may be sent again, and expiry is measured both from creation and from the last attempt.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("printjob")]
    public class PrintJob : AbstractBaseEntity
    {
        public const int EXPIRE_MINUTE = 10;

        public PrintJob()
        {
            JobId = Guid.NewGuid().ToString();
            CreateAt = DateUtils.UtcTime;
            UpdateAt = DateUtils.UtcTime;
        }

        [IdField]
        public string JobId { get; set; }

        public PrintInvokeTypeEnum InvokeType { get; set; }

        public PrintJobKindEnum JobKind { get; set; }

        public string BusinessNo { get; set; }

        public string BusinessAttach { get; set; }

        public bool PrintAll { get; set; }

        public bool IsReprint { get; set; }

        /// <summary>
        /// Defaults to one copy unless set otherwise.
        /// </summary>
        public int Copies { get; set; } = 1;

        public string MachineID { get; set; }

        public int RetryTimes { get; set; }

        public string OpName { get; set; }

        /// <summary>
        /// 创建Job的时间
        /// </summary>
        public DateTime CreateAt { get; set; }

        public PrintExecuteResult PrintResult { get; set; }

        /// <summary>
        /// UpdateAt最近一次执行的时间
        /// </summary>
        public DateTime UpdateAt { get; set; }

        public string PrintMessage { get; set; }

        public string JobListResultAttach { get; set; }

        public PrintExecuteResult GetPrintResult()
        {
            return PrintResult;
        }

        public void SetPrintResult(PrintExecuteResult printResult)
        {
            PrintResult = printResult;
        }

        /// <summary>
        /// Unlike SetPrintResult, this also refreshes UpdateAt. That timestamp starts both the
        /// cooldown in CanBePrinter and the eight-minute window in IsExpire.
        /// </summary>
        public void SetTryPrint(PrintExecuteResult printResult)
        {
            PrintResult = printResult;
            UpdateAt = DateUtils.UtcTime;
        }

        /// <summary>
        /// A failed or partially successful job expires once more than 8 minutes have passed since
        /// its last attempt. Any job, whatever its result, expires once more than EXPIRE_MINUTE
        /// (10) minutes have passed since creation. Both comparisons are strictly greater-than, so
        /// at exactly 10 minutes the job has not yet expired.
        /// </summary>
        public bool IsExpire()
        {
            if (PrintResult == PrintExecuteResult.PrintFail || PrintResult == PrintExecuteResult.PrintPatialSuccess)
            {
                if (DateUtils.UtcTime.Subtract(UpdateAt).TotalMinutes > 8)
                {
                    return true;
                }

            }

            if (DateUtils.UtcTime.Subtract(CreateAt).TotalMinutes > EXPIRE_MINUTE)
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// 已经执行完过一次, 再过10秒，才去重试
        /// </summary>
        /// <param name="circleRetryTimes"></param>
        /// <returns></returns>
        public bool CanBePrinter(int circleRetryTimes = 1)
        {
            // A job that already succeeded is never offered for printing again.
            if (PrintResult == PrintExecuteResult.PrintSuccess)
            {
                return false;
            }

            // The cooldown applies only when circleRetryTimes is 1 or less. For example, a failed
            // job last updated 5 seconds ago returns false with the default argument, but with 2
            // it skips the cooldown and goes on to the expiry check.
            if (circleRetryTimes <= 1)
            {
                if (PrintResult == PrintExecuteResult.PrintFail || PrintResult == PrintExecuteResult.PrintPatialSuccess)
                {
                    /*
                   for faster recovery to print 
                     */

                    if (DateUtils.UtcTime.Subtract(UpdateAt).TotalSeconds < 10)
                    {
                        return false;
                    }

                }

            }



            // This check runs last, so a job past its cooldown is still refused once it has
            // expired.
            if (IsExpire())
            {
                return false;
            }

            return true;


        }



    }
}
