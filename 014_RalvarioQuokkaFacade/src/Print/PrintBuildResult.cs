/*
 * Holds the outcome of building a print job: a result code, a message, a job ID and kind, and the
 * list of printer, command and copy-count items to send. The static factories set the outcome, and
 * AddItem fills the list.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Hardware.Service;

namespace Ralvario.Quokka.Facade.Print
{
    public class PrintBuildResult
    {
        public PrintProcessResultEnum Result { get; set; } = PrintProcessResultEnum.Success;

        public string PrintMessage { get; set; }

        public string PrintJobId { get; set; }

        public PrintJobKindEnum JobKind { get; set; }

        public IList<PrintBuildResultItem> Items { get; set; }

        /// <summary>
        /// Creates the list on first use, so a result from SuccessResult has null Items until an
        /// item is added; returns this so calls can be chained.
        /// </summary>
        public PrintBuildResult AddItem(PrinterDeviceItem printer, EscCommand command,int copies = 1)
        {
            if (this.Items == null)
            {
                this.Items = new List<PrintBuildResultItem>();
            }

            this.Items.Add(new PrintBuildResultItem { Printer = printer, Command = command,Copies = copies });
            return this;
        }

        public static PrintBuildResult NoPrintResult(string msg)
        {
            // A null message is replaced with a default text, so NoPrint results always carry a
            // message.
            return new PrintBuildResult { Result = PrintProcessResultEnum.NoPrint, PrintMessage = msg ?? "not config printer." };
        }

        public static PrintBuildResult FailPrintResult(string msg)
        {
            return new PrintBuildResult { Result = PrintProcessResultEnum.Fail, PrintMessage = msg };
        }

        public static PrintBuildResult SuccessResult() { 
            return new PrintBuildResult { Result = PrintProcessResultEnum.Success };
        }
    }

    public class PrintBuildResultItem
    {
        public PrinterDeviceItem Printer { get; set; }

        public EscCommand Command { get; set; }

        public string PrintJobListBusinessAttach { get; set; }

        /// <summary>
        /// Defaults to one copy when an item is built without going through AddItem.
        /// </summary>
        public int Copies { get; set; } = 1;
    }
}
