/*
 * Describes a database profile, keeps its password and system token in encrypted form for JSON,
 * and builds a connection string from it. DBType is the serialized form of the database type, and
 * DatabaseType is an unserialized enum view over it. EncryptFields and DescryptFields copy values
 * between the plain and encrypted property pairs; BuildConnectionString reads the plain UserPwd,
 * so decryption must run first.
 */
using Newtonsoft.Json;
using System;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Kangaroo.Sync.Common.core.Config
{
    public class ProfileSetting
    {
        string _dbType;

        public string MerchantId { get; set; }

        public string BranchId { get; set; }

        public string DBType
        {
            get
            {
                // A null, empty or whitespace value is replaced by "0" in the field itself, so it
                // stays "0" and is serialized as "0".
                if (string.IsNullOrWhiteSpace(_dbType))
                {
                    _dbType = "0";
                }
                return _dbType;
            }
            set
            {
                _dbType = value;
            }
        }
        [JsonIgnore]
        public DatabaseTypeEnum DatabaseType
        {
            get
            {
                // int.Parse throws FormatException if DBType holds anything but an integer.
                return (DatabaseTypeEnum)int.Parse(DBType);
            }
            set
            {
                DBType = ((int)value).ToString();
            }
        }
        public string DataSource { get; set; }
        public string InitialCatalog { get; set; }

        public string AuthEntication { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// UserPwd and SystemToken are left out of JSON; only their encrypted counterparts are
        /// stored.
        /// </summary>
        [JsonIgnore]
        public string UserPwd { get; set; }
        [JsonIgnore]
        public string SystemToken { get; set; }

        public string EncryptUserPwd { get; set; }

        public string EncryptSystemToken { get; set; }

        public int ViewRefreshSeconds { get; set; }

        public void EncryptFields()
        {
            // An empty plain value leaves the matching encrypted property unchanged, so an earlier
            // encrypted value is kept rather than cleared.
            if (!string.IsNullOrEmpty(UserPwd))
            {
                EncryptUserPwd = DesHelper.DesEncrypt(UserPwd);
            }
            if (!string.IsNullOrEmpty(SystemToken))
            {
                EncryptSystemToken = DesHelper.DesEncrypt(SystemToken);
            }
        }

        public void DescryptFields()
        {
            if (!string.IsNullOrEmpty(EncryptUserPwd))
            {
                UserPwd = DesHelper.DesDecrypt(EncryptUserPwd);
            }
            if (!string.IsNullOrEmpty(EncryptSystemToken))
            {
                SystemToken = DesHelper.DesDecrypt(EncryptSystemToken);
            }
        }


        public string BuildConnectionString()
        {
            if (DatabaseType == DatabaseTypeEnum.SqlServer)
            {
                // "0" selects Windows integrated security; any other value, including null, uses
                // UserName and UserPwd.
                if (AuthEntication == "0")
                {
                    return $"Data Source = {DataSource}; Initial Catalog = {InitialCatalog}; Integrated Security = True;";
                }
                else
                {
                    return $"Server ={DataSource}; Database = {InitialCatalog}; User Id = {UserName}; Password = {UserPwd}";
                }

            }
            else
            {
                // For other database types a port after the last colon is split out:
                // "db.local:3306" gives Server=db.local and Port=3306. DataSource must be non-null
                // here.
                var findport = DataSource.LastIndexOf(":");
                if (findport != -1)
                {
                    var port = DataSource.Substring(findport + 1);
                    return $"Server ={DataSource.Substring(0, findport)};Port={port};Database = {InitialCatalog}; User Id = {UserName}; Password = {UserPwd};Charset=utf8;";
                }
                else
                {
                    return $"Server ={DataSource}; Database = {InitialCatalog}; User Id = {UserName}; Password = {UserPwd};Charset=utf8;";
                }
            }
        }
    }
}
