/*
 * One order in a daily journal: number, date, sales amount and payment state.
 */
using System;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class DailyReportJournalDTO
    {
        public string OrderNo { get; set; }

        public DateTime OrderDate { get; set; }

        public decimal SalesAmount { get; set; }

        public int PayState { get; set; }
    }
}
