/*
 * Carries a signature message from an EFTPOS terminal with the machine, terminal type, session ID
 * and POS reference ID.
 */
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Request
{
    public class EftSignReq
    {
        public string MachineID { get; set; }
        public string SignatureMessage { get; set; }
        public EFTPOSTypeEnum EFTPOSType { get; set; }
        public string SessionId { get; set; }
        public string PosRefId { get; set; }
    }
}
