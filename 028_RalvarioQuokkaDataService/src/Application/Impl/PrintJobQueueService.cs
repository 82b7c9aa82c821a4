/*
 * Hands print-job queue queries and completion marks to an injected repository, with no
 * BaseService and no caching.
 */
using System;
using System.Collections.Generic;
using Ninject;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Application.Impl;
public class PrintJobQueueService:IPrintJobQueueService
{
    /// <summary>
    /// Set by Ninject property injection. If the service is built outside the container, this stays
    /// null and both methods throw.
    /// </summary>
    [Inject]
    public IPrintJobQueueRepository PrintJobQueueRepository { get; set; }

    public IEnumerable<PrintJob> ListActiveAsyncPrintJobs(PrintJobActiveQuery query, DateTime updateStartTime, DateTime updateEndTime)
    {
        return PrintJobQueueRepository.ListActiveAsyncPrintJobs(query, updateStartTime, updateEndTime);
    }
    public bool PrintCompleted(PrintJob printJob)
    {
        return PrintJobQueueRepository.PrintCompleted(printJob);
    }
}
