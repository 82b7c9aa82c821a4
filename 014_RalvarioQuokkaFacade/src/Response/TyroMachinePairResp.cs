/*
 * Holds pairing settings for a terminal identified by merchant and terminal IDs. InitConfig first
 * aligns the environment with the flag, clearing TerminalID whenever the environment changes. It
 * then chooses the API key and product name by flag, MachineType and operating system.
 * GetPairDescription treats any non-null, non-zero TerminalID as paired.
 */
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Common.Enums;
using System.ComponentModel.DataAnnotations;
namespace Ralvario.Quokka.Facade.Response
{
    public class TyroMachinePairResp : MachinePairBaseResp
    {
        public string? PosAPIKey { get; set; }

        public string? PosProductVendor { get; set; }

        public string? PosProductName { get; set; }

        public string? PosProductVersion { get; set; }

        public int? MerID { get; set; }

        public int? TerminalID { get; set; }

        public string? MachineID { get; set; } //EftId

        public string? IntegrationKey { get; set; } //Not implemented

        public override string GetPairDescription()
        {
            // Example: TerminalID 5 gives a label ending in [Paired tid:5], while null or 0 gives
            // the unpaired label.
            if (TerminalID != null && TerminalID != 0)
            {
                return string.Format("Tyro[Paired tid:{0}]", TerminalID);
            }
            return string.Format("Tyro[Unpair]");
        }

        /// <summary>
        /// When the flag is false, a Dev record moves to Test rather than Prod, and any other
        /// environment is left as it is.
        /// </summary>
        public override void InitConfig(bool enableEftposProduce)
        {
            if (enableEftposProduce)
            {
                if (EftEnvironment != EftEnvironmentEnum.Dev)
                {
                    TerminalID = null;
                    EftEnvironment = EftEnvironmentEnum.Dev;
                }
            }
            else
            {
                if (EftEnvironment == EftEnvironmentEnum.Dev)
                {
                    TerminalID = null;
                    EftEnvironment = EftEnvironmentEnum.Test;
                }
            }
            // With the flag true, KIOSK is checked before the platform. A POS on a non-Windows
            // platform gets the mobile key and the Go product name, and a Windows POS gets the
            // standard key.
            if(enableEftposProduce)
            {
                PosProductVendor = "CALVOLOR";
                if (MachineType == MachineTypeEnum.KIOSK)
                {
                    PosAPIKey = "<TYRO_KIOSK_API_KEY>";
                    PosProductName = "RalvarioKiosk";
                }
                else 
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    PosAPIKey = "<TYRO_MOBILE_POS_API_KEY>";
                    PosProductName = "RalvarioPOS Go";
                }
                else
                {
                    PosAPIKey = "<TYRO_POS_API_KEY>";
                    PosProductName = "RalvarioPOS";
                }
                PosProductVersion = VersionUtils.GetVersion();
            } else {
                // With the flag false, every machine type shares one fixed key, and only the
                // product name varies by machine type and platform.
                PosAPIKey = "Test API Key";
                PosProductVendor = "CALVOLOR";
                if (MachineType == MachineTypeEnum.KIOSK)
                {
                    PosProductName = "RalvarioKiosk";
                }
                else
                {
                    PosProductName = "RalvarioPOS";
                    if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    {
                        PosProductName = "RalvarioPOS Go";
                    }
                }
                PosProductVersion = VersionUtils.GetVersion();
            }
            
        }
    }
}
