/*
 * Builds a machine-pair response of type T from the stored pair, or from a new default pair when
 * there is none. The pair's EFT environment is chosen from the EFTPOS-produce flag and the
 * terminal type. Pairing info is cleared when the environment does not fit the mode. The pair is
 * then mapped to T, adjusted for one machine type, and initialised with the flag.
 */
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Infrastructure.Common.Utilities;
using System;

namespace Ralvario.Quokka.Facade.Payment
{
    public class EftMachineRespAssembler<T> where T : MachinePairBaseResp
    {
        public T Convert(string machineID, bool enableEftposProduce, EFTPOSTypeEnum eftposType, 
            EftMachinePair currentPair, MachineTypeEnum machineType)
        {
            if (enableEftposProduce)
            {
                if (currentPair == null)
                {
                    currentPair = new EftMachinePair()
                    {
                        EFTPOSType = eftposType,
                        EftEnvironment = EftEnvironmentEnum.Eftpos,
                        MachineID = machineID,
                        MachineType = machineType,
                    };
                }
                // An existing pair from another environment keeps its environment value but has
                // its pairing info cleared.
                if (currentPair.EftEnvironment != EftEnvironmentEnum.Eftpos)
                {
                    currentPair.ClearPairInfo();
                }
            }
            else
            {
                if (currentPair == null)
                {
                    currentPair = new EftMachinePair()
                    {
                        EFTPOSType = eftposType,
                        EftEnvironment = EftEnvironmentEnum.Doghouse,
                        MachineID = machineID,
                        MachineType = machineType,
                    };

                    // A new pair defaults to Doghouse: PAX becomes Pax, DoYo becomes Eftpos, and
                    // any other type stays Doghouse.
                    if (eftposType == EFTPOSTypeEnum.PAX)
                    {
                        currentPair.EftEnvironment = EftEnvironmentEnum.Pax;
                    }
                    else
                    {
                        if (eftposType == EFTPOSTypeEnum.DoYo)
                        {
                            currentPair.EftEnvironment = EftEnvironmentEnum.Eftpos;
                        }
                    }
                }
                // With produce disabled, any Eftpos pair has its pairing info cleared, including a
                // newly created DoYo pair.
                if (currentPair.EftEnvironment == EftEnvironmentEnum.Eftpos)
                {
                    currentPair.ClearPairInfo();
                }
            }

            var response = currentPair.Mapper<EftMachinePair, T>();
            //compatiable webapp machine pair
            if(machineType == MachineTypeEnum.WebappPixel8Pro)
            {
                // Only for WebappPixel8Pro is the response marked as a self device and given the
                // passed machine type.
                response.IsSelfDivice = 1;
                response.MachineType = machineType;
            }

            // Runs last, after the mapping and any machine-type override.
            response.InitConfig(enableEftposProduce);
            return response;
        }
    }
}
