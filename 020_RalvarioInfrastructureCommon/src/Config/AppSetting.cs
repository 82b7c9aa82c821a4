/*
 * Carries one application's settings: database type, plain and encrypted connection strings, a DES
 * key value, monitor and service endpoints, table splitting and deployment type. Two flags read
 * the global StaticConfig.Environment, so their stored values take effect only in QA and are fixed
 * in every other environment. EncryptFields and DescryptFields copy the connection string between
 * its plain and DES-encrypted forms.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Infrastructure.Common.Config

{

    public class AppSetting 
    {
        public DatabaseTypeEnum DatabaseType { get; set; } = DatabaseTypeEnum.SqlServer;

        public string ConnectionString { get; set; }
        public string EncryptConnectionString { get; set; }

        public string GeneralDesKey { get; set; }
        private bool _supportMultiMerchant = false;
        /// <summary>
        /// Outside QA the setter's value is ignored: the result is true only when DeployType is
        /// Cloud, so with the default DeployType it is true.
        /// </summary>
        public bool SupportMultiMerchant 
        {
            get
            {
                if (StaticConfig.Environment == RunEnvironmentTypeEnum.QA)
                    return this._supportMultiMerchant;

                if (DeployType == DeployTypeEnum.Cloud)
                {
                    return true;
                }
                return false;
            }
            set
            {
                _supportMultiMerchant = value;
            }
        }

        private bool _trackingProducerEnabled = true;
        /// <summary>
        /// Returns the stored value only in QA; every other environment, including None, gets true.
        /// </summary>
        public bool TrackingProducerEnabled
        {
            get
            {
                if (StaticConfig.Environment == RunEnvironmentTypeEnum.QA)
                    return this._trackingProducerEnabled;
                return true;
            }
            set
            {
                _trackingProducerEnabled = value;
            }
        }

        public string MonitorUrl { get; set; }
        public string SystemCode { get; set; }
        public string SystemKey { get; set; }

        public string ServiceUrl { get; set; }

        public bool SplitTable { get; set; }

        public DeployTypeEnum DeployType { get; set; } = DeployTypeEnum.Cloud;

        /// <summary>
        /// A blank or whitespace ConnectionString leaves EncryptConnectionString as it was rather
        /// than clearing it, and DescryptFields likewise keeps ConnectionString when the encrypted
        /// value is blank.
        /// </summary>
        public virtual void EncryptFields()
        {
            if(!string.IsNullOrWhiteSpace(this.ConnectionString))
            {
                this.EncryptConnectionString = DesHelper.DesEncrypt(this.ConnectionString);
            }
        }

        public virtual void DescryptFields()
        {
            if(!string.IsNullOrWhiteSpace(this.EncryptConnectionString))
            {
                this.ConnectionString = DesHelper.DesDecrypt(this.EncryptConnectionString);
            }
        }
        
    }
}
