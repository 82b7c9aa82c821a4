/*
 * Asks for an EFT transaction, identified by ID, terminal type and environment, to be recorded as
 * succeeded or failed through IsSuccess, for a given machine and sequence.
 */
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Request
{
    public class EftTransOverrideReq
    {
        public string TransactionId { get; set; }
        public EFTPOSTypeEnum EFTPOSType { get; set; }
        public EftEnvironmentEnum EftEnvironment { get; set; }    
        public bool IsSuccess { get; set; }
        public string MachineId { get; set; }
        public int Seq { get; set; }
    }
}
