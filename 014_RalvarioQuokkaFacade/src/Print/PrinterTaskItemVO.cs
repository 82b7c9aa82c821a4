/*
 * Flat view of a printer task: the task and printer, its port, the machine, operator and order it
 * belongs to, its job kind and auto print mode, when it was created, and its print result and
 * message.
 */
using System;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Print
{
    public class PrinterTaskItemVO
    {
        public string TaskId { get; set; }

        public string PrinterName { get; set; }

        public int PrinterNo { get; set; }

        public string PrinterPort { get; set; }

        public string MachineID { get; set; }

        public string OpName { get; set; }

        public string OrderNo { get; set; }

        public int AutoPrintMode { get; set; }

        public PrintJobKindEnum JobKind { get; set; }

        public DateTime CreateAt { get; set; }

        public PrinterTaskExecuteResult PrintResult { get; set; }

        public string PrintMessage { get; set; }        
    }
}
