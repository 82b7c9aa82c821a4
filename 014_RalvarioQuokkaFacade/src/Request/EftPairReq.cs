/*
 * Holds the settings for pairing a POS machine with an EFTPOS terminal and copies them onto an
 * EftMachinePair. Each terminal type uses its own fields: TYRO uses merchant and terminal IDs with
 * an integration key, UST uses serial number, address and secret keys, SMARTRO uses a station and
 * login, and the remaining fields go through a general copy. CopyTo chooses the branch by the type
 * already on the target pair, not by this request's EFTPOSType.
 */
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Facade.Request
{    
    public class EftPairReq
    {
        public string MachineID { get; set; }
        public int Seq { get; set; }
        public EftEnvironmentEnum EftEnvironment { get; set; }
        public EFTPOSTypeEnum EFTPOSType { get; set; }
        public bool IntegratedReceipt { get; set; }
        public bool IntegratedSurcharge { get; set; }
        /// <summary>
        /// Defaults to true when a request omits it, and the UST branch of CopyTo copies it
        /// explicitly.
        /// </summary>
        public bool AutoAddress { get; set; } = true;

        /// <summary>
        /// EFTPOSTypeEnum:TYRO
        /// </summary>
        public int? MerID { get; set; }
        /// <summary>
        /// EFTPOSTypeEnum:TYRO
        /// </summary>
        public int? TerminalID { get; set; }

        /// <summary>
        /// EFTPOSTypeEnum:TYRO
        /// </summary>
        public string IntegrationKey { get; set; }
        /// <summary>
        /// EFTPOSTypeEnum:UST
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// EFTPOSTypeEnum:UST
        /// </summary>
        public string EftPosAddress { get; set; }
        /// <summary>
        /// EFTPOSTypeEnum:UST
        /// </summary>
        public string SecretsEncKey { get; set; }
        /// <summary>
        /// EFTPOSTypeEnum:UST
        /// </summary>
        public string SecretsHmacKey { get; set; }
        /// <summary>
        /// EFTPOSTypeEnum:UST
        /// </summary>
        public string TenantCode { get; set; }
        /// <summary>
        /// EFTPOSTypeEnum:UST
        /// </summary>
        public string TenantName { get; set; }
        /// <summary>
        /// EFTPOSTypeEnum:UST
        /// </summary>
        public bool SignatureFlowOnEFTPOS { get; set; }

        public string Username { get; set; }
        public string Password { get; set; }
        public string PairCode { get; set; }

        public string LinklySecret { get; set; }
        public string LinklyPosId { get; set; }
        public string LinklyPosVendorId { get; set; }
        public int EftPort { get; set; }
        public string StationId { get; set; }

        /// <summary>
        /// Writes MachineID and EftEnvironment for every type, then only the fields of the pair's
        /// current type, leaving the pair's other fields as they were. Example: on a TYRO pair,
        /// MerID, TerminalID and IntegrationKey change, while SerialNumber and the secret keys stay
        /// unchanged.
        /// </summary>
        public void CopyTo(EftMachinePair machinePair)
        {
            machinePair.MachineID = MachineID;
            machinePair.EftEnvironment = EftEnvironment;
            if(machinePair.EFTPOSType== EFTPOSTypeEnum.UST)
            {
                machinePair.AutoAddress = AutoAddress;
                machinePair.EftPosAddress = EftPosAddress;
                machinePair.SerialNumber = SerialNumber;
                // UST pairs always get integrated receipt and surcharge set to true, whatever
                // IntegratedReceipt and IntegratedSurcharge hold in this request.
                machinePair.IntegratedReceipt = true;
                machinePair.IntegratedSurcharge = true;
                machinePair.SecretsEncKey = SecretsEncKey;
                machinePair.SecretsHmacKey = SecretsHmacKey;
            }
            else if (machinePair.EFTPOSType == EFTPOSTypeEnum.TYRO)
            {
                // The nullable IDs are copied as they are, so a null in the request overwrites the
                // pair's value.
                machinePair.MerID = MerID;
                machinePair.TerminalID = TerminalID;
                machinePair.IntegrationKey = IntegrationKey;
            }
            else if (machinePair.EFTPOSType == EFTPOSTypeEnum.SMARTRO)
            {
                machinePair.StationId = StationId;
                machinePair.Username = Username;
                machinePair.Password = Password;
            }
            else
            {
                // Any other type falls back to EntityUtils copying simple properties from this
                // request onto the pair.
                EntityUtils.CopySimplePropeties<EftPairReq, EftMachinePair>(this, machinePair);
            }
        }
    }
}
