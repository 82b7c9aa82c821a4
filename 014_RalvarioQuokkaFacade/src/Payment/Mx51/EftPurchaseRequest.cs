/*
 * Holds the data for one purchase: two reference strings, integer amounts for purchase, tip and
 * surcharge, and a tip switch; the remaining two members are marked obsolete.
 */
using System;

namespace Ralvario.Quokka.Facade.Payment.Mx51
{
    public class EftPurchaseRequest
    {
        public string PosRefId { get; set; }

        public string PosRefOrderNo { get; set; }

        public int AmountCent { get; set; }

        public int TipCent { get; set; }

        public int SurchargeCent { get; set; }

        public bool EnableTip { get; set; }

        /// <summary>
        /// For retry linkly session
        /// </summary>
        [Obsolete("No use")]
        public bool IsNewRequest { get; set; }

        [Obsolete("No use")]
        public string SessionId { get; set; }
    }
}
