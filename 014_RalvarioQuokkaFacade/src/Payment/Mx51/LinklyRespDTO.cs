/*
 * Defines two response shapes: one carries connection and pairing state with a display message,
 * the other a receipt entry made of a type, text lines and a pre-print flag.
 */
using System.Collections.Generic;
using System.Text.Json;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Payment.Service;

namespace Ralvario.Quokka.Facade.Payment.Mx51
{
    public class LinklyRespDTO
    {
        public string ConnectionId { get; set; }

        /// <summary>
        /// SpiFlow and PairingStatus come from the payment service namespace.
        /// </summary>
        public SpiFlow FlowStatus { get; set; }

        public PairingStatus PairingStatus { get; set; }

        /// <summary>
        /// display message
        /// </summary>
        public string Message { get; set; }
    }

    public class LinklyRespReceiptDTO
    {
        public string type { get; set; }

        public List<string> receiptText { get; set; }

        public bool isPrePrint { get; set; }
    }
}
