/*
 * Saves and reads pairing records keyed by machine ID and sequence number, and treats sequence 0
 * as 1 when saving and when looking up by key. A save looks for a record with the same machine and
 * sequence, passes that record to the incoming record's CopyTo, removes the stored row and adds
 * the existing object back, all inside one static lock. Unpairing sets three key fields to null on
 * the found record and writes it through UpdateById. The other methods forward their arguments to
 * the repository.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Service.Application
{
    public class EftMachinePairService : BaseService<EftMachinePair, IEftMachinePairRepository>, IEftMachinePairService
    {

        /// <summary>
        /// It is static, so saves are serialised across every instance of this service in the
        /// process.
        /// </summary>
        private static  object lokObj = new object( );

        public void SavePairInfo(EftMachinePair machinePair)
        {
            if (machinePair.Seq == 0)
            {
                machinePair.Seq = 1;
            }
             

            machinePair.CreateAt = DateUtils.LocalTime;
            // Stops the find, remove and add steps of two saves from interleaving, which could
            // otherwise add the same machine and sequence twice.
            lock (lokObj) { 

                    //update if exist
                    var existingMachine = this.GetPairByMachineIDAndSeq(machinePair.MachineID, machinePair.Seq);
                    if (existingMachine != null)
                    {
                        //Copy to existing
                        machinePair.CopyTo(existingMachine);

                        // The stored row is replaced by a remove followed by an add, not updated
                        // in place.
                        RemoveByMachineIdAndSeq(machinePair.MachineID, machinePair.Seq);
                        this.Add(existingMachine);
                    }
                    else
                    {
                        this.Add(machinePair);
                    }
            }
        }

        /// <summary>
        /// 解除绑定
        /// </summary>
        public void UnpairCompleted(string machineID, int Seq)
        {
            // A Seq of 0 finds the sequence 1 record, and when no record is found nothing changes.
            var existingMachine = this.GetPairByMachineIDAndSeq(machineID, Seq);
            if (existingMachine != null)
            {
                existingMachine.SecretsEncKey = null;
                existingMachine.SecretsHmacKey = null;
                existingMachine.IntegrationKey = null;
                this.UpdateById(existingMachine, existingMachine.MachineID,null);
            }
        }

        public EftMachinePair GetPairByMachineID(string machineID)
        {
            // Looks up by machine ID alone, with no sequence number.
            return this.GetRepository().GetById(machineID);
        }

        public IEnumerable<TyroMachinePairSimpleVO> ListTyroPairSimpleInfo(EftEnvironmentEnum eftEnvironment)
        {
            return this.GetRepository().ListTyroPairSimpleInfo(eftEnvironment);
        }

        public EftMachinePair GetPairByMachineIDAndSeq(string machineID,int seq)
        {
            if (seq == 0)
            {
                return this.GetRepository().GetPairByMachineIDAndSeq(machineID,1);
            }
            return this.GetRepository().GetPairByMachineIDAndSeq(machineID, seq);
        }

        public int RemoveByMachineIdAndSeq(string machineID, int seq)
        {
            return this.GetRepository().RemoveByMachineIdAndSeq(machineID, seq);
        }


    }
}
