/*
 * Data-access contract for EftMachinePair records: Tyro pair summaries per EFT environment, and
 * lookup or removal by machine ID and Seq.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    public interface IEftMachinePairRepository : IBaseRepository<EftMachinePair>
    {
        IEnumerable<TyroMachinePairSimpleVO> ListTyroPairSimpleInfo(EftEnvironmentEnum eftEnvironment);

        /// <summary>
        /// Returns an int, unlike the service's void UnpairCompleted that takes the same arguments.
        /// </summary>
        int RemoveByMachineIdAndSeq(string machineID, int Seq);
        EftMachinePair GetPairByMachineIDAndSeq(string MachineID, int Seq);
    }
}
