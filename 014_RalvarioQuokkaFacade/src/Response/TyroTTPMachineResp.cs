/*
 * Holds the pairing settings for one terminal type on top of MachinePairBaseResp. Its description
 * is a fixed label, and InitConfig ignores its flag and only fills in the vendor, product name and
 * version.
 */
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Common.Enums;
using System.ComponentModel.DataAnnotations;
namespace Ralvario.Quokka.Facade.Response
{
    public class TyroTTPMachineResp : MachinePairBaseResp
    {
        public string? PosProductVendor { get; set; }

        public string? PosProductName { get; set; }

        public string? PosProductVersion { get; set; }

        public override string GetPairDescription()
        {
            return string.Format("TyroTTP");
        }

        public override void InitConfig(bool enableEftposProduce)
        {
            PosProductVendor = "CALVOLOR";
            // Every MachineType other than KIOSK gets the POS product name.
            PosProductName = MachineType == MachineTypeEnum.KIOSK ? "RalvarioKiosk" : "RalvarioPOS";
            PosProductVersion = VersionUtils.GetVersion();
        }
    }
}
