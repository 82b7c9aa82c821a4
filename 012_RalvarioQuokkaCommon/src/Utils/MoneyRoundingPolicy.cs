/*
 * Decides whether a branch's region uses whole-unit money amounts, judged by its three-letter
 * region code, and rounds amounts to match. Each parameterless overload looks up the current
 * request's merchant and branch region through GetCurrentBranchIso3, then forwards to the overload
 * that takes the code.
 */
using System;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Common.Utils
{
    public static class MoneyRoundingPolicy
    {
        public static bool IsIntegerAmountRegion()
        {
            return IsIntegerAmountRegion(GetCurrentBranchIso3());
        }

        /// <summary>
        /// Only the three listed codes qualify, compared ignoring case; a blank or null code means
        /// amounts are not whole-unit.
        /// </summary>
        public static bool IsIntegerAmountRegion(string iso3)
        {
            if (string.IsNullOrWhiteSpace(iso3))
            {
                return false;
            }

            return string.Equals(iso3, "JPN", StringComparison.OrdinalIgnoreCase)
                || string.Equals(iso3, "VNM", StringComparison.OrdinalIgnoreCase)
                || string.Equals(iso3, "BGD", StringComparison.OrdinalIgnoreCase);
        }

        public static decimal RoundMoney(decimal amount)
        {
            return RoundMoney(amount, GetCurrentBranchIso3());
        }

        /// <summary>
        /// In integer regions halves round away from zero, so 12.5 gives 13 and -12.5 gives -13; in
        /// other regions DigitHelper.MoneyRounding decides.
        /// </summary>
        public static decimal RoundMoney(decimal amount, string iso3)
        {
            if (IsIntegerAmountRegion(iso3))
            {
                return Math.Round(amount, 0, MidpointRounding.AwayFromZero);
            }

            return DigitHelper.MoneyRounding(amount);
        }

        public static decimal ApplyIntegerAmountRule(decimal amount)
        {
            return ApplyIntegerAmountRule(amount, GetCurrentBranchIso3());
        }

        /// <summary>
        /// Unlike RoundMoney, this returns amounts outside integer regions untouched.
        /// </summary>
        public static decimal ApplyIntegerAmountRule(decimal amount, string iso3)
        {
            if (IsIntegerAmountRegion(iso3))
            {
                return Math.Round(amount, 0, MidpointRounding.AwayFromZero);
            }

            return amount;
        }

        public static string GetCurrentBranchIso3()
        {
            return Ralvario.Quokka.Common.Config.QuokkaBranchRegionCache.GetIso3(
                RequestContext.MerchantId,
                RequestContext.BranchId);
        }
    }
}
