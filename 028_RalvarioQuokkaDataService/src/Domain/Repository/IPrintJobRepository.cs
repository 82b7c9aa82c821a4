/*
 * Extends IBaseRepository for PrintJob with one listing driven by a PrintJobQuery; the
 * time-windowed listing lives in IPrintJobQueueRepository.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface IPrintJobRepository : IBaseRepository<PrintJob>
{
    IEnumerable<PrintJob> ListJobs(PrintJobQuery query);
}
