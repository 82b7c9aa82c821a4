/*
 * Holds pairing settings for a terminal paired through shared encryption and HMAC keys, optionally
 * under a named tenant. InitConfig clears the keys whenever the environment flips and derives pair
 * status from whether keys remain. It then always sets the fixed API key and product details.
 * GetPairDescription builds either a tenant label or a default label around the serial number.
 */
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.Utils;

namespace Ralvario.Quokka.Facade.Response
{
    public class WestpacMachineResp : MachinePairBaseResp
    {
        public string? PosProductVendor { get; set; }

        public string? PosProductName { get; set; }

        public string? PosProductVersion { get; set; }

        public string? ApiKey { get; set; }

        public string? MachineID { get; set; }
        
        public string? SerialNumber { get; set; }
        
        public string? EftPosAddress { get; set; }
        
        public bool AutoAddress { get; set; }
        
        public string? SecretsEncKey { get; set; }
       
        public string? SecretsHmacKey { get; set; }

        public string? TenantCode { get; set; }

        public string? TenantName { get; set; }

        public bool SignatureFlowOnEFTPOS { get; set; }

        /// <summary>
        /// A tenant label needs both TenantCode and TenantName to be non-blank. The trimmed name
        /// then prefixes the serial number: for example, name " T1 " and serial 123 give
        /// T1[Paired:123].
        /// </summary>
        public override string GetPairDescription()
        {
            if (SecretsEncKey != null && SecretsHmacKey != null && EftPosAddress != null)
            {
                if (!string.IsNullOrWhiteSpace(TenantCode) && !string.IsNullOrWhiteSpace(TenantName))
                {
                    return string.Format(TenantName.Trim()+"[Paired:{0}]", SerialNumber);
                }
                return string.Format("SPI[Paired:{0}]", SerialNumber);
            }
            return string.Format("[Unpair]");
        }

        /// <summary>
        /// Example: a Dev record with keys and the flag false loses its keys, moves to Prod and
        /// ends UNPAIRED.
        /// </summary>
        public override void InitConfig(bool enableEftposProduce)
        {
            if (enableEftposProduce)
            {
                if (EftEnvironment != EftEnvironmentEnum.Dev)
                {
                    SecretsEncKey = null;
                    SecretsHmacKey = null;
                    EftEnvironment = EftEnvironmentEnum.Dev;
                }
            }
            else
            {
                if (EftEnvironment == EftEnvironmentEnum.Dev)
                {
                    SecretsEncKey = null;
                    SecretsHmacKey = null;
                }
                EftEnvironment = EftEnvironmentEnum.Prod;
            }

            if (string.IsNullOrWhiteSpace(SecretsEncKey) || string.IsNullOrWhiteSpace(SecretsHmacKey))
            {
                PairStatus = (int)MachinePairStatusEnum.Unpaired;
                PairStatusDesc = "UNPAIRED";
            }
            else
            {
                PairStatus = (int)MachinePairStatusEnum.Paired;
                PairStatusDesc = "PAIRED BUT STILL TRYING TO CONNECT";
            }
            // The unpaired branch does not return early, so the API key and product fields are set
            // on every call, whatever the pair status.
            ApiKey = "<SPI_API_KEY>";
            PosProductVendor = "CALVOLOR";
            PosProductName = MachineType == MachineTypeEnum.KIOSK ? "RalvarioKiosk" : "RalvarioPOS";
            PosProductVersion = VersionUtils.GetVersion();
        }
    }
}
