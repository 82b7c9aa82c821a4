/*
 * Lists print jobs after converting the query's time bounds to UTC.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Application.Impl;
public class PrintJobService:BaseService<PrintJob, IPrintJobRepository>, IPrintJobService
{

    public IEnumerable<PrintJob> ListJobs(PrintJobQuery query)
    {
        // The query object is changed in place, so the caller's StartTime and EndTime are UTC
        // after the call.
        query.StartTime = query.StartTime.ToUniversalTime();
        // EndTime is optional; a null end is left null and passed on as is.
        if(query.EndTime != null)
        {
            query.EndTime = ((DateTime)(query.EndTime)).ToUniversalTime();
        }
        return GetRepository().ListJobs(query);
    }
}
