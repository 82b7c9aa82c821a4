using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Application;

/// <summary>
/// Print jobs that are still active and have not finished printing.
/// </summary>
public interface IPrintJobQueueService
{
    /// <summary>
    /// 一段时间内创建或更新的，没有打印结束的活动打印任务
    ///  时间参数取创建时间和更新时间的交集  即 最后一次更新时间startTime &lt; createTime &lt;=updateTime &lt;  endTime
    /// </summary>
    /// <param name="query">  可以在服务器端取得QuokkaServer的节点编号及IP </param>
    /// <param name="updateStartTime"> 上一次更新日期：只取这一天之后的数据  查询更新的开始时间（支持两端切集 ）</param>
    /// <param name="updateEndTime"> 查询更新的截止时间（支持两端切集 )</param>
    IEnumerable<PrintJob> ListActiveAsyncPrintJobs(PrintJobActiveQuery query, DateTime updateStartTime, DateTime updateEndTime);

    /// <summary>
    /// Marks the job as finished and returns whether the update took effect.
    /// </summary>
    bool PrintCompleted(PrintJob printJob);
}
