/*
 * Formats money for printing so that integer-amount regions show whole numbers while other regions
 * keep FormatHelper's output. Most methods ask MoneyRoundingPolicy whether the region is
 * integer-only, either for the current branch or for a given code, then round with
 * ApplyIntegerAmountRule and format. The padding, substring and currency-name methods pass
 * straight through to FormatHelper.
 */
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Common.Utils
{
    public static class PrintMoneyFormatHelper
    {
        /// <summary>
        /// The current-branch overload looks up the region twice, once for the check and once for
        /// the rounding.
        /// </summary>
        public static string FormatCurrency(decimal amount)
        {
            if (MoneyRoundingPolicy.IsIntegerAmountRegion())
            {
                return RemoveDecimalSuffix(FormatHelper.FormatCurrency(MoneyRoundingPolicy.ApplyIntegerAmountRule(amount)));
            }

            return FormatHelper.FormatCurrency(amount);
        }

        public static string FormatCurrency(decimal amount, string iso3)
        {
            if (MoneyRoundingPolicy.IsIntegerAmountRegion(iso3))
            {
                return RemoveDecimalSuffix(FormatHelper.FormatCurrency(MoneyRoundingPolicy.ApplyIntegerAmountRule(amount, iso3)));
            }

            return FormatHelper.FormatCurrency(amount);
        }

        /// <summary>
        /// Outside integer regions FormatHelper.RoundToCurrency decides; inside them, halves round
        /// away from zero.
        /// </summary>
        public static decimal RoundToCurrency(decimal amount)
        {
            if (!MoneyRoundingPolicy.IsIntegerAmountRegion())
            {
                return FormatHelper.RoundToCurrency(amount);
            }

            return MoneyRoundingPolicy.ApplyIntegerAmountRule(amount);
        }

        /// <summary>
        /// Example: 12.3 gives 12.30 outside integer regions, and 12.5 gives 13 inside them. The
        /// separators follow the current culture.
        /// </summary>
        public static string FormatPlainAmount(decimal amount)
        {
            if (MoneyRoundingPolicy.IsIntegerAmountRegion())
            {
                return MoneyRoundingPolicy.ApplyIntegerAmountRule(amount).ToString("0");
            }

            return amount.ToString("f2");
        }

        public static string FormatPlainAmount(decimal amount, string iso3)
        {
            if (MoneyRoundingPolicy.IsIntegerAmountRegion(iso3))
            {
                return MoneyRoundingPolicy.ApplyIntegerAmountRule(amount, iso3).ToString("0");
            }

            return amount.ToString("f2");
        }

        public static string PaddingStringFormat(string format, object arg)
        {
            return FormatHelper.PaddingStringFormat(format, new object[] { arg });
        }

        public static string PaddingStringFormat(string format, object[] args)
        {
            return FormatHelper.PaddingStringFormat(format, args);
        }

        /// <summary>
        /// The string array is passed as an object array through array covariance, so each element
        /// becomes one format argument.
        /// </summary>
        public static string PaddingStringFormat(string format, string[] args)
        {
            object[] values = args;
            return FormatHelper.PaddingStringFormat(format, values);
        }

        public static string Substring(string value, int startIndex, int length)
        {
            return FormatHelper.Substring(value, startIndex, length);
        }

        public static string LocalSystemCurrency()
        {
            return FormatHelper.LocalSystemCurrency();
        }

        /// <summary>
        /// Strips only a literal .00 ending. For example, 1,235.00 becomes 1,235, while 1,235 or
        /// text using a different decimal separator is returned as it is.
        /// </summary>
        private static string RemoveDecimalSuffix(string formattedAmount)
        {
            if (formattedAmount == null)
            {
                return null;
            }

            return formattedAmount.EndsWith(".00")
                ? formattedAmount.Substring(0, formattedAmount.Length - 3)
                : formattedAmount;
        }
    }
}
