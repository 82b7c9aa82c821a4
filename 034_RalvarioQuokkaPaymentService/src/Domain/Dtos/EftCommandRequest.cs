/*
 * Carries one command to an EFTPOS machine: the target connection and machine, a command code, a
 * free-form message object, merchant and branch ids, and a sequence number.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class EftCommandRequest
    {
        public string connectionId { get; set; }

        /// <summary>
        /// new SerialNumber
        /// </summary>
        public string machineId { get; set; }

        public string commandCode { get; set; }

        public object message { get; set; }

        public string merchantId { get; set; }

        public string branchId { get; set; }

        public int Seq { get; set; }
    }
}
