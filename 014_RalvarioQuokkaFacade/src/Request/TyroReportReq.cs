/*
 * Carries a TYRO reconciliation report response for a merchant and terminal, with its date,
 * format, type, data and any error.
 */
using System;

namespace Ralvario.Quokka.Facade.Request
{
    public class TyroReportReq
    {
        public string ReconcilDate { get; set; }
        public int MerID { get; set; }
        public int TerminalID { get; set; }
        public string Result { get; set; }
        public string Format { get; set; }
        public string Type { get; set; }
        public string ErrorString { get; set; }
        public string Data { get; set; }

        /// <summary>
        /// Compares Result exactly and case-sensitively with "success", so "Success" or null return
        /// false.
        /// </summary>
        public bool IsSuccess()
        {
            return Result == "success";
        }
    }
}
