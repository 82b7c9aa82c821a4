/*
 * Abstract base for terminal pairing responses, holding shared flags, environment and status. Each
 * subclass supplies InitConfig to normalise its settings and GetPairDescription to produce a
 * label.
 */
using Ralvario.Quokka.Common.Enums;
using System.ComponentModel.DataAnnotations;
namespace Ralvario.Quokka.Facade.Response
{
    public abstract class MachinePairBaseResp
    {
        public bool IntegratedReceipt { get; set; }

        public bool IntegratedSurcharge { get; set; }

        public EftEnvironmentEnum EftEnvironment { get; set; }

        public string? PairStatusDesc { get; set; }

        public int IsSelfDivice { get; set; }

        public MachineTypeEnum MachineType { get; set; } //1: POS 2: Kiosk

        /// <summary>
        /// Holds a MachinePairStatusEnum value cast to int.
        /// </summary>
        public int PairStatus { get; set; }

        public abstract void InitConfig(bool enableEftposProduce);
        public abstract string GetPairDescription();
    }
}
