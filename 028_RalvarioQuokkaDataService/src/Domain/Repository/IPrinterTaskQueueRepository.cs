/*
 * Extends IBaseRepository for PrinterTask with queue-style calls. These cover a listing bounded by
 * update time and retry count, a fetch by task id and an update, a clear up to an end date, the
 * last task and failed-task count per printer number from a start time, and a paged, filtered
 * listing with a matching count.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Repository
{
    public interface IPrinterTaskQueueRepository:IBaseRepository<PrinterTask>
    {        
        IEnumerable<PrinterTask> ListNoPrintedPrinterTasks(DateTime updateAtLaterThan, int retryTimesLessThan);

        bool UpdatePrinterTask(PrinterTask printerTask);

        PrinterTask GetPrinterTaskById(string taskId);
        
        void ClearPrinterTask(DateTime endDate);

        PrinterTask getLastTask(int printerNo, DateTime startTime);
        int  GetPrinterFailedTaskCount(int printerNo, DateTime startTime);

        /// <summary>
        /// printNo, jobKind, printResult and autoPrintMode are nullable, so they can be passed as
        /// null, while the time range is always required. pageSize and pageNo pick the page.
        /// </summary>
        List<PrinterTask> ListPrinterTask( int?printNo,
            string orderNo,
            string machineId, string opName,
            int ?jobKind,
            DateTime startTime,
            DateTime endTime,
            PrinterTaskExecuteResult? printResult,
            int pageSize,
            int pageNo, int? autoPrintMode);

        /// <summary>
        /// Takes the same filters as ListPrinterTask but without pageSize and pageNo, so one total
        /// can go with any page of that listing.
        /// </summary>
        int CountPrinterTask(int?printNo,
            string orderNo,
            string machineId, string opName,
            int ?jobKind,
            DateTime startTime,
            DateTime endTime,
             PrinterTaskExecuteResult? printResult, int? autoPrintMode);
    }
}
