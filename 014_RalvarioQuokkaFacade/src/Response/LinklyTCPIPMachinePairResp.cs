/*
 * Holds settings for a terminal reached over TCP/IP by address and port. InitConfig sets the
 * environment from the flag without clearing anything, and marks the machine Paired only when
 * AutoAddress is on.
 */
using Ralvario.Quokka.Common.Enums;
using System.ComponentModel.DataAnnotations;
namespace Ralvario.Quokka.Facade.Response
{
    public class LinklyTCPIPMachinePairResp : MachinePairBaseResp
    {
        public string? MachineID { get; set; }

        public string? EftPosAddress { get; set; }

        public int EftPort { get; set; }

        public bool AutoAddress { get; set; }

        public override string GetPairDescription()
        {
            // Reads PairStatus, so InitConfig has to run first. A Paired machine with a null
            // address still reports Disconnected.
            if (PairStatus == (int)MachinePairStatusEnum.Paired && EftPosAddress != null)
            {
                return string.Format("Linkly[Connected ip:{0}]", EftPosAddress);
            }
            return string.Format("Linkly[Disconnected]");
        }

        public override void InitConfig(bool enableEftposProduce)
        {
            if (enableEftposProduce)
            {
                if (EftEnvironment != EftEnvironmentEnum.Dev)
                {
                    EftEnvironment = EftEnvironmentEnum.Dev;
                }
            }
            else
            {
                EftEnvironment = EftEnvironmentEnum.Prod;
            }
            if (AutoAddress) {
                PairStatus = (int)MachinePairStatusEnum.Paired;
                return;
            }
            // PairStatusDesc is not set on either path.
            PairStatus = (int)MachinePairStatusEnum.Unpaired;
        }
    }
}
