/*
 * Holds bill and job-list print options read from sysparameter rows by code, plus a GST label with
 * a fallback.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    public class SysPrintOption
    {
        public bool NotPrintVoidItemOnBill { get; set; }

        public bool PrintNoteOnBill { get; set; }

        public string WeightUnit { get; set; }
        public bool PrintCustomerNameOnJoblistTOP { get; set; }

        public string GSTName { get; set; }
        /// <summary>
        /// A null or empty GSTName falls back to "GST"; whitespace-only text is returned as it is.
        /// </summary>
        public string GetGstName()
        {
            if (GSTName == null || GSTName.Length == 0)
            {
                return "GST";
            }
            return GSTName;
        }

        /// <summary>
        /// Flags use bool.Parse, which accepts "True" or "False" in any case but throws on "1",
        /// null or other text, ending init with earlier rows kept; the weight unit and GST name are
        /// copied verbatim, null included.
        /// </summary>
        public void init(IEnumerable<SysParameter> sysParams)
        {
            foreach (var x in sysParams)
            {
                if (x.ParamCode == "NotPrintVoidItemOnBill")
                {
                    this.NotPrintVoidItemOnBill = bool.Parse(x.ParamValue);
                }
                else if (x.ParamCode == "PrintNoteOnBill")
                {
                    this.PrintNoteOnBill = bool.Parse(x.ParamValue);
                }
                else if (x.ParamCode == "WEIGHT_UNIT")
                {
                    this.WeightUnit = x.ParamValue;
                }
                else if (x.ParamCode == "PRINT_CUSTOMER_NAME_ON_JOB_LIST_TOP")
                {
                    this.PrintCustomerNameOnJoblistTOP = bool.Parse(x.ParamValue);
                }
                else if (x.ParamCode == "GST_NAME")
                {
                    this.GSTName = x.ParamValue;
                }
            }
            
        }
    }
}
