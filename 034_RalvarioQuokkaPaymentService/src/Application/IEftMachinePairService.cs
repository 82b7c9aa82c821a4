/*
 * Contract for the EftMachinePair service. It saves pair information, marks unpairing complete,
 * finds a pair by machine ID alone or by machine ID and Seq, and lists Tyro pair summaries for one
 * EFT environment.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ninject;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Common.Enums;
namespace Ralvario.Quokka.Payment.Service.Application
{
    public interface IEftMachinePairService : IBaseService<EftMachinePair>
    {
        void SavePairInfo(EftMachinePair machinePair);
        void UnpairCompleted(string machineID, int Seq);
        EftMachinePair GetPairByMachineID(string machineID);
        IEnumerable<TyroMachinePairSimpleVO> ListTyroPairSimpleInfo(EftEnvironmentEnum eftEnvironment);

        EftMachinePair GetPairByMachineIDAndSeq(string machineID, int seq);
    }
}
