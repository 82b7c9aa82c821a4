/*
 * Declares only the column list for EFT settlement records; every other operation comes from the
 * inherited base repository.
 */
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Entity;

namespace Ralvario.Quokka.Payment.Repository
{
    public class EftSettlementRepository : BaseRepository<EftSettlement>, IEftSettlementRepository
    {
        public override string[] ListColumns()
        {
            // Dapper maps columns to EftSettlement properties by name, so each string must match
            // both.
            return new string[]{"BuzId", "MachineID", "EFTPOSType", "MerchantReceipt", "PeriodStartTime", "PeriodEndTime", "SettlementTime", 
                "TransactionRange", "TerminalId", "TotalCount", "TotalValue", "AcquirerTXCount", "AcquirerTXValue"
                };
        }
    }
}
