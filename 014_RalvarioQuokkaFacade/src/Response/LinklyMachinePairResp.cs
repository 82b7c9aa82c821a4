/*
 * Holds pairing settings for a terminal that pairs through shared encryption and HMAC keys.
 * InitConfig reconciles the stored environment with the flag and discards both keys whenever the
 * environment changes. It then derives PairStatus and PairStatusDesc from whether keys remain.
 * GetPairDescription reports the machine as paired only when both keys and an address are present.
 */
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Enums;
namespace Ralvario.Quokka.Facade.Response
{
    public class LinklyMachinePairResp : MachinePairBaseResp
    {
        public string? MachineID { get; set; }
        
        public string? SerialNumber { get; set; }
        
        public string? EftPosAddress { get; set; }
        
        public string? SecretsEncKey { get; set; }
       
        public string? SecretsHmacKey { get; set; }

        public string? Username { get; set; }

        public string? Password { get; set; }

        /// <summary>
        /// Decrypts Password through DesHelper on every read and returns an empty string when
        /// Password is null or empty. Assigning to this property has no effect.
        /// </summary>
        public string LinklyPassword
        {
            get
            {
                if (!string.IsNullOrEmpty(Password))
                {
                    return DesHelper.DesDecrypt(Password);
                }
                return "";
            }
            set { }
        }

        public override string GetPairDescription()
        {
            if (SecretsEncKey != null && SecretsHmacKey != null && EftPosAddress != null)
            {
                return string.Format("Linkly[Paired ip:{0}]", EftPosAddress);
            }
            return string.Format("Linkly[Unpair]");
        }

        /// <summary>
        /// Example: a stored Prod record with both keys and the flag true has its keys cleared,
        /// moves to Dev and ends UNPAIRED. With the flag false, the same record keeps its keys and
        /// ends PAIRED BUT STILL TRYING TO CONNECT.
        /// </summary>
        public override void InitConfig(bool enableEftposProduce)
        {
            if (enableEftposProduce)
            {
                if(EftEnvironment != EftEnvironmentEnum.Dev)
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
                return;
            }
            PairStatus = (int)MachinePairStatusEnum.Paired;
            PairStatusDesc = "PAIRED BUT STILL TRYING TO CONNECT";
        }
    }
}
