/*
 * Collects payment and account-sale settings from sysparameter rows. init walks the rows once and
 * sets the property whose code matches each row, so a later row with the same code overwrites an
 * earlier one, and unknown codes are skipped. Flag values go through ParseFlag, which keeps the
 * prior value on unreadable text, while the email frequency is parsed strictly.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    public class SysPaymentOption
    {
        public string SpecialChargeName { get; set; }
        public bool PrintMerchantCopy { get; set; }
        public bool NotPrintCustomerCopy { get; set; }
        public bool PrintDeclinedCopy { get; set; }

        public bool ACC_SALSE_ENABLE { get; set; }
        public int ACC_SALE_EMAIL_FREQUENCY { get; set; }
        public string ACC_PAYMENT_DETAIL { get; set; }
        public string ACC_PAYMENT_TERMS { get; set; }

        /// <summary>
        /// Properties no row matches keep their current values, so init on a fresh instance leaves
        /// strings null, flags false and the frequency 0; a null sysParams throws as the foreach
        /// starts.
        /// </summary>
        public void init(IEnumerable<SysParameter> sysParams)
        {
            foreach (var item in sysParams)
            {
                if (item.ParamCode == "SpecialChargeName")
                {
                    this.SpecialChargeName = item.ParamValue;
                }
                else if (item.ParamCode == "PrintMerchantCopy")
                {
                    // Flags accept "True" or "False" ignoring case and spaces, or "1"/"0"; null,
                    // empty or other text leaves the current value.
                    this.PrintMerchantCopy = ParseFlag(item.ParamValue, this.PrintMerchantCopy);
                }
                else if (item.ParamCode == "NotPrintCustomerCopy")
                {
                    this.NotPrintCustomerCopy = ParseFlag(item.ParamValue, this.NotPrintCustomerCopy);
                }
                else if (item.ParamCode == "PrintDeclinedCopy")
                {
                    this.PrintDeclinedCopy = ParseFlag(item.ParamValue, this.PrintDeclinedCopy);
                }
                else if (item.ParamCode == "ACC_SALSE_ENABLE")
                {
                    this.ACC_SALSE_ENABLE = ParseFlag(item.ParamValue, this.ACC_SALSE_ENABLE);
                }
                else if (item.ParamCode == "ACC_SALE_EMAIL_FREQUENCY")
                {
                    // int.Parse throws on null, empty or non-numeric text, which ends init partway
                    // with the earlier rows already applied.
                    this.ACC_SALE_EMAIL_FREQUENCY = int.Parse(item.ParamValue);
                }
                else if (item.ParamCode == "ACC_PAYMENT_DETAIL")
                {
                    this.ACC_PAYMENT_DETAIL = item.ParamValue;
                }
                else if (item.ParamCode == "ACC_PAYMENT_TERMS")
                {
                    this.ACC_PAYMENT_TERMS = item.ParamValue;
                }
            }
        }

        /// <summary>
        /// Example: " 1 " trims to "1" and gives true; "TRUE" reaches bool.TryParse and gives true;
        /// "yes" fails TryParse, so current comes back unchanged.
        /// </summary>
        private static bool ParseFlag(string value, bool current)
        {
            if (string.IsNullOrWhiteSpace(value)) return current;
            var v = value.Trim();
            if (v == "1") return true;
            if (v == "0") return false;
            bool result;
            return bool.TryParse(v, out result) ? result : current;
        }
    }
}
