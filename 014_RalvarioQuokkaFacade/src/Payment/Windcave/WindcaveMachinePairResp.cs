/*
 * Pairing details for a Windcave terminal: station, machine, group credentials, and the product
 * vendor, name and version. InitConfig sets the environment and the product fields from
 * configuration. GetPairDescription returns a short label showing whether a station is bound.
 */
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Payment.Windcave
{
    public class WindcaveMachinePairResp : MachinePairBaseResp
    {
        /// <summary>
        /// 终端厂商
        /// </summary>
        public string PosProductVendor { get; set; }

        /// <summary>
        /// 终端名称
        /// </summary>
        public string PosProductName { get; set; }

        /// <summary>
        /// 终端版本
        /// </summary>
        public string PosProductVersion { get; set; }
        /// <summary>
        /// MachineID
        /// </summary>
        public string MachineID { get; set; }
        /// <summary>
        /// StationId
        /// </summary>
        public string StationId { get; set; }
        /// <summary>
        /// GroupUsername
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// GroupPassword
        /// </summary>
        public string Password { get; set; }

        public override string GetPairDescription()
        {
            // A blank or whitespace StationId counts as unbound. For example, StationId "S1" gives
            // Windcave[Bind station:S1].
            if (!string.IsNullOrWhiteSpace(StationId))
            {
                return string.Format("Windcave[Bind station:{0}]", StationId);
            }
            else
            {
                return string.Format("Windcave[Unbind]");
            }
        }

        public override void InitConfig(bool enableEftposProduce)
        {
            // Production is chosen only when the flag allows it; otherwise the environment is
            // forced to Test, whatever it held before.
            if (enableEftposProduce == false)
            {
                EftEnvironment = EftEnvironmentEnum.Test;
            }
            else
            {
                if (EftEnvironment != EftEnvironmentEnum.Producation)
                {
                    EftEnvironment = EftEnvironmentEnum.Producation;
                }
            }

            PosProductVendor = "CALVOLOR";
            // Kiosk machines get the kiosk product name, and every other machine type gets the POS
            // name.
            PosProductName = MachineType == MachineTypeEnum.Kiosk ? "RalvarioKiosk" : "RalvarioPOS";
            PosProductVersion = VersionUtils.GetVersion();
        }
    }
}
