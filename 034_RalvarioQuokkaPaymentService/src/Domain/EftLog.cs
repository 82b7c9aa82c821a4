/*
 * Log line for EFT activity on one machine, stored in the eftlog table with a key, text and a
 * sequence number.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    [TableName("eftlog")]
    public class EftLog : AbstractBuzIdEntity
    {
        /// <summary>
        /// Stamps CreateAt from DateUtils.LocalTime when the object is constructed, so a new entry
        /// has a creation time without the caller setting one.
        /// </summary>
        public EftLog()
        {
            CreateAt = DateUtils.LocalTime;
        }

        public string LogKey { get; set; }

        public string MachineID { get; set; }

        public string LogText { get; set; }

        public DateTime CreateAt { get; set; }

        public int Seq { get; set; }

    }
}
