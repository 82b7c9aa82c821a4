// Small stand-in for the TeixeiraSoftware.Finance currency library, written for this project:
// only Currency.ByAlphabeticCode(code).Sign, answered from the cultures .NET knows.
using System;
using System.Globalization;
using System.Linq;

namespace TeixeiraSoftware.Finance
{
    public class Currency
    {
        public string AlphabeticCode { get; private set; }

        public string Sign { get; private set; }

        /// <summary>
        /// The currency of an ISO 4217 code; its sign is the symbol of the first culture whose
        /// region uses that currency, else the code itself.
        /// </summary>
        public static Currency ByAlphabeticCode(string code)
        {
            var region = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Select(c => { try { return new RegionInfo(c.Name); } catch (ArgumentException) { return null; } })
                .FirstOrDefault(r => r != null && string.Equals(r.ISOCurrencySymbol, code, StringComparison.OrdinalIgnoreCase));
            return new Currency { AlphabeticCode = code, Sign = region?.CurrencySymbol ?? code };
        }
    }
}
