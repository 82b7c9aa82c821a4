/*
 * Declares the store for server-side print tasks. Callers add tasks, list unprinted ones by update
 * time and retry count, record results, look tasks up by id, and clear tasks before a date;
 * further members report per-printer state and page through history.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Application;

/// <summary>
/// 服务端打印任务异步队列的数据模型服务接口 
/// </summary>
public interface IPrinterTaskQueueService
{
    // 添加新任务
    bool AddTask(PrinterTask printerTask);

    /// <summary>
    /// 根据开始和结束范围查询未打印的行  根据完成时间
    /// </summary>
    /// <param name="updateAtLaterThan">  更新时间大于完成时间（程序向前推的时间边界) </param>
    /// <param name="retryTimesLessThan">  重试次数小于（过大时 可能打印机中最大重试次数 ）</param>
    /// <returns></returns>
    IEnumerable<PrinterTask> ListNoPrintedPrinterTasks(DateTime updateAtLaterThan, int retryTimesLessThan);

    // 更新任务打印结果
    bool UpdatePrinterTask(PrinterTask printerTask);

    // 根据id查找任务
    PrinterTask? GetPrinterTaskById(string taskId);

    // 清除过期任务
    void ClearPrinterTask(DateTime endDate);


    /// <summary>
    /// Returns the last task for a printer number, or null when it has none.
    /// </summary>
    PrinterTask? getLastTask(int printerNo);

    int GetPrinterFailedTaskCount(int printerNo, DateTime dateTime);
    /// <summary>
    /// Nullable filters are optional, and pageNo with pageSize selects a page; CountPrinterTask
    /// takes the same filters without paging and gives the total.
    /// </summary>
    List<PrinterTask> ListPrinterTask(int? printNo, string? orderNo, string? machineId, string? opName, int? jobKind, DateTime startTime, DateTime endTime, PrinterTaskExecuteResult? printResult, int pageSize, int pageNo, int? autoPrintMode);
    int CountPrinterTask(int? printNo, string? orderNo, string? machineId, string? opName, int? jobKind, DateTime startTime, DateTime endTime, PrinterTaskExecuteResult? printResult, int? autoPrintMode);
}
