/*
 * Reads label and job-list print settings from sysparameter rows by matching each row's code, the
 * last matching row winning.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    public class SysPrintFormat
    {
        public bool PrintLabelDirectForward { get; set; }
        public int PrintLabelFontSize { get; set; }

        public bool PrintJobListEscPosUpsideDown { get; set; }

        /// <summary>
        /// bool.Parse takes only "True" or "False" in any case and int.Parse only integer text, so
        /// null or other text throws and stops the loop, keeping rows already applied.
        /// </summary>
        public void init(IEnumerable<SysParameter> sysParams)
        {
            foreach (var x in sysParams)
            {
                if (x.ParamCode == "PRINT_LABEL_DIRECTION_FORWARD")
                {
                    this.PrintLabelDirectForward = bool.Parse(x.ParamValue);
                }
                else if (x.ParamCode == "PRINT_LABEL_FONT_SIZE")
                {
                    this.PrintLabelFontSize = int.Parse(x.ParamValue);
                }
                else if (x.ParamCode == "PRINT_JOB_LIST_ESC_POS_UPSIDE_DOWN")
                {
                    this.PrintJobListEscPosUpsideDown = bool.Parse(x.ParamValue);
                }
            }
        }
    }
}
