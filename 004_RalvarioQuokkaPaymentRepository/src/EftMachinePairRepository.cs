/*
 * Manages pairings between machines and EFTPOS terminals, keyed by MachineID and Seq, reading or
 * deleting one pairing at a time with Dapper. A separate query lists distinct MerID, TerminalID
 * and IntegrationKey combinations for one EFT environment. The delete and the single lookup do not
 * append GetMerSqlCon(), while the environment listing does.
 */
using Dapper;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Repository
{
    public class EftMachinePairRepository : BaseRepository<EftMachinePair>, IEftMachinePairRepository
    {
        /// <summary>
        /// The list includes key and credential columns such as SecretsEncKey, SecretsHmacKey and
        /// Password, so they are read together with the other fields wherever this list is used.
        /// </summary>
        public override string[] ListColumns()
        {
            return new string[] {
                "MachineID","MerID","TerminalID","IntegrationKey","IntegratedReceipt","IntegratedSurcharge",
                "EFTPOSType","EftEnvironment","CreateAt","EftPosAddress","SerialNumber", "SecretsEncKey", "SecretsHmacKey",
                "TenantCode","TenantName","LinklyPosId","LinklyPosVendorId", "Username", "Password", "EftPort", "StationId","Seq", "SignatureFlowOnEFTPOS"
            };
        }

        public IEnumerable<TyroMachinePairSimpleVO> ListTyroPairSimpleInfo(EftEnvironmentEnum eftEnvironment)
        {
            using (var conn = GetDbConnection())
            {
                // Grouping on all three selected columns collapses duplicates, so three machines
                // sharing the same merchant, terminal and key give one row. Dapper sends the enum
                // as its underlying integer.
                return conn.Query<TyroMachinePairSimpleVO>(
                    $"select MerID,TerminalID,IntegrationKey from {GetTableName()} WHERE EftEnvironment=@EftEnvironment {GetMerSqlCon()} GROUP BY MerID,TerminalID,IntegrationKey", new { EftEnvironment = eftEnvironment });
            }
        }

        public int RemoveByMachineIdAndSeq(string machineID, int Seq)
        {
            using (var conn = GetDbConnection())
            {
                string sql = $"DELETE FROM {GetTableName()} WHERE MachineID = @MachineID and Seq = @Seq;";
                // Returns the number of rows deleted, which is 0 when no pairing matches.
                return conn.Execute(
                    sql,
                    new { MachineID = machineID, Seq = Seq }
                    );
            }
        }

        public EftMachinePair GetPairByMachineIDAndSeq(string MachineID,int Seq)
        {
            using (var conn = GetDbConnection())
            {
                string sql = $"SELECT {GetColumns()} FROM {GetTableName()} WHERE MachineID = @MachineID AND Seq = @Seq";
                // FirstOrDefault yields null when no pairing exists for the machine and Seq.
                return conn.Query<EftMachinePair>(
                    sql,
                    new { MachineID = MachineID, Seq = Seq }).FirstOrDefault();
            }
        }
    }
}
