/*
 * Holds pairing and connection settings for one EFTPOS machine, keyed by MachineID in the
 * eftmachinepair table. The fields are grouped by terminal type (Yinlian, Omise, Linkly), and
 * EFTPOSType decides which group applies. ClearPairInfo drops only that type's credentials. CopyTo
 * transfers the common fields plus only that type's group onto another instance.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    [TableName("eftmachinepair")]
    public class EftMachinePair : AbstractBaseEntity
    {
        [IdField]
        public string MachineID { get; set; }

        public EftEnvironmentEnum EftEnvironment { get; set; }

        public EFTPOSTypeEnum EFTPOSType { get; set; }

        /// <summary>
        /// Print in Device
        /// </summary>
        public bool IntegratedReceipt { get; set; }

        /// <summary>
        /// Surcharge --> IAP, Set in Device
        /// </summary>
        public bool IntegratedSurcharge { get; set; }

        public DateTime CreateAt { get; set; }

        //以下为银联新墨特有字段

        public int? MerID { get; set; }

        public int? TerminalID { get; set; }

        public string IntegrationKey { get; set; }

        //以下Omise使用
        public MachineTypeEnum MachineType { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// Defaults to true on a newly constructed instance, as SignatureFlowOnEFTPOS does.
        /// </summary>
        public bool AutoAddress { get; set; } = true;

        public string EftPosAddress { get; set; }

        public bool SignatureFlowOnEFTPOS { get; set; } = true;

        public string SecretsEncKey { get; set; }

        public string SecretsHmacKey { get; set; }

        public string TenantCode { get; set; }

        public string TenantName { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        //以下为Linkly使用
        public string PairCode { get; set; }

        public string LinklyPosId { get; set; }

        public string LinklyPosVendorId { get; set; }

        public int EftPort { get; set; }

        public string PosRefId { get; set; }

        public string StationId { get; set; }

        public int Seq { get; set; }


        /// <summary>
        /// Clears only the current type's secrets: IntegrationKey for Yinlian, both Secrets keys
        /// for Omise, and StationId, Username and Password for Linkly. PairCode, addresses and ids
        /// stay, and other types are left unchanged.
        /// </summary>
        public void ClearPairInfo()
        {
            if (this.EFTPOSType == EFTPOSTypeEnum.Yinlian)
            {
                this.IntegrationKey = null;
            }
            else if (this.EFTPOSType == EFTPOSTypeEnum.Omise)
            {
                this.SecretsEncKey = null;
                this.SecretsHmacKey = null;
            }
            else if (this.EFTPOSType == EFTPOSTypeEnum.Linkly)
            {
                this.StationId = null;
                this.Password = null;
                this.Username = null;
            }
        }

        /// <summary>
        /// Overwrites the target's fields from this instance. The target's EFTPOSType is set before
        /// the branch, so the branch follows this instance's type.
        /// </summary>
        public void CopyTo(EftMachinePair machinePair)
        {
            machinePair.MachineID = this.MachineID;
            machinePair.EftEnvironment = this.EftEnvironment;
            machinePair.EFTPOSType = this.EFTPOSType;
            machinePair.IntegratedReceipt = this.IntegratedReceipt;
            machinePair.IntegratedSurcharge = this.IntegratedSurcharge;

            // For Omise, the receipt and surcharge flags copied above are overridden to true,
            // whatever this instance holds.
            if (machinePair.EFTPOSType == EFTPOSTypeEnum.Omise)
            {
                machinePair.AutoAddress = this.AutoAddress;
                machinePair.EftPosAddress = this.EftPosAddress;
                machinePair.SerialNumber = this.SerialNumber;
                machinePair.SecretsEncKey = this.SecretsEncKey;
                machinePair.SecretsHmacKey = this.SecretsHmacKey;
                machinePair.TenantCode = this.TenantCode;
                machinePair.TenantName = this.TenantName;
                //omise forece integrated print util integrated print is ready
                machinePair.IntegratedReceipt = true;
                machinePair.IntegratedSurcharge = true;
            }
            else if (machinePair.EFTPOSType == EFTPOSTypeEnum.Yinlian)
            {
                machinePair.MerID = this.MerID;
                machinePair.TerminalID = this.TerminalID;
                machinePair.IntegrationKey = this.IntegrationKey;
            }
            else
            {
                // Types other than Omise and Yinlian, Linkly included, go through
                // EntityUtils.CopySimplePropeties instead of an explicit field list.
                EntityUtils.CopySimplePropeties(this, machinePair, false);
            }

            // CreateAt is set last, so the target ends with this instance's CreateAt whichever
            // branch ran.
            machinePair.CreateAt = this.CreateAt;
        }
    }
}
