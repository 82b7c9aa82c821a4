/*
 * Unlike IPrintJobRepository, this contract does not extend IBaseRepository. It lists PrintJob
 * entries by a PrintJobActiveQuery within an update-time window, and takes one PrintJob in a call
 * that returns a bool.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface IPrintJobQueueRepository
{
    IEnumerable<PrintJob> ListActiveAsyncPrintJobs(PrintJobActiveQuery query, DateTime updateStartTime, DateTime updateEndTime);
    bool PrintCompleted(PrintJob printJob);
}
