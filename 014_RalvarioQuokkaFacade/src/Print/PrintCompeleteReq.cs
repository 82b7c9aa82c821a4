/*
 * Completion report for a print job: its ID, the execute result and a message.
 */
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Print
{
    public class PrintCompeleteReq
    {
        public string JobId { get; set; }

        public PrintExecuteResult PrintResult { get; set; }

        public string PrintMessage { get; set; }
    }
}
