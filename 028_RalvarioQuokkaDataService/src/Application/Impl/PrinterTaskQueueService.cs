/*
 * Fronts the printer task queue. Each method passes its arguments to the injected repository and
 * returns the result unchanged, except getLastTask, which first fixes a start time. Tasks can be
 * added, listed while not yet printed, updated, fetched by id, cleared up to an end date, and
 * paged or counted with optional filters.
 */
using System;
using System.Collections.Generic;
using Ninject;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl;
public class PrinterTaskQueueService : IPrinterTaskQueueService
{
    /// <summary>
    /// Injected by Ninject. All methods below depend on it being set.
    /// </summary>
    [Inject]
    public IPrinterTaskQueueRepository PrinterTaskQueueRepository { get; set; }

    public bool AddTask(PrinterTask printerTask)
    {
        return PrinterTaskQueueRepository.Add(printerTask);
    }

    public IEnumerable<PrinterTask> ListNoPrintedPrinterTasks(DateTime updateAtLaterThan, int retryTimesLessThan)
    {
        return PrinterTaskQueueRepository.ListNoPrintedPrinterTasks(updateAtLaterThan, retryTimesLessThan);
    }

    public bool UpdatePrinterTask(PrinterTask printerTask)
    {
        return PrinterTaskQueueRepository.UpdatePrinterTask(printerTask);
    }

    public PrinterTask GetPrinterTaskById(string taskId)
    {
        return PrinterTaskQueueRepository.GetPrinterTaskById(taskId);
    }
    public void ClearPrinterTask(DateTime endDate)
    {

        PrinterTaskQueueRepository.ClearPrinterTask(endDate);
    }

    public PrinterTask getLastTask(int printerNo)
    {
        // The start time is two days before today's UTC date from QuokkaDateUtils, so the time of
        // day plays no part. Only this start time and the printer number go to the repository.
        DateTime timeStart = QuokkaDateUtils.GetTodayUTCDate().AddDays(-2);
        return PrinterTaskQueueRepository.getLastTask(printerNo, timeStart);
    }

    public int GetPrinterFailedTaskCount(int printerNo, DateTime startTime)
    {
        return PrinterTaskQueueRepository.GetPrinterFailedTaskCount(printerNo, startTime);
    }

    /// <summary>
    /// Null filters are passed on as null, and pageSize and pageNo go through unchanged.
    /// CountPrinterTask takes the same filters without paging, so the two calls can be paired to
    /// work out a page count.
    /// </summary>
    public List<PrinterTask> ListPrinterTask(int? printNo, string orderNo, string machineId, string opName, int? jobKind, DateTime startTime, DateTime endTime, PrinterTaskExecuteResult? printResult, int pageSize, int pageNo, int? autoPrintMode)
    {
        return PrinterTaskQueueRepository.ListPrinterTask(printNo, orderNo, machineId, opName, jobKind, startTime, endTime, printResult, pageSize, pageNo,autoPrintMode);
    }

    public int CountPrinterTask(int? printNo, string orderNo, string machineId, string opName, int? jobKind, DateTime startTime, DateTime endTime, PrinterTaskExecuteResult? printResult, int? autoPrintMode)
    {
        return PrinterTaskQueueRepository.CountPrinterTask(printNo, orderNo, machineId, opName, jobKind, startTime,  endTime, printResult,  autoPrintMode);
    }

}
