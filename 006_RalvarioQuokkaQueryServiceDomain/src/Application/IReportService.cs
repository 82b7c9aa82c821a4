using System;
using System.Collections.Generic;
using Ralvario.Quokka.Query.Service.Domain.Entity;

namespace Ralvario.Quokka.Query.Service.Application
{
    /// <summary>
    /// Daily report and sales journal. A null or empty machine list, a null bill kind and a blank
    /// operator each mean no filter.
    /// </summary>
    public interface IReportService
    {
        DailyReport GetDailyReport(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem);

        IEnumerable<DailyReportJournal> ListJournal(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName);
    }
}
