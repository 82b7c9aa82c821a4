/*
 * Declares the print-job service: the base PrintJob operations plus listing the jobs that match a
 * PrintJobQuery.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Application;

public  interface IPrintJobService : IBaseService<PrintJob>
{
    IEnumerable<PrintJob> ListJobs(PrintJobQuery query);
}
