using System;

namespace Ralvario.Quokka.DataModel.Data
{
    /// <summary>
    /// Filters print jobs by start time, optional end time and kind, business number, machine and
    /// operator name, with Skip and Take integers for paging.
    /// </summary>
    public class PrintJobQuery
    {
        public DateTime StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public int? JobKind { get; set; }
        public string BusinessNo { get; set; }
        public string MachineID { get; set; }
        public string OpName { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
    }
}
