/*
 * Small stateless calculations for printing an order's QR code: whether a barcode is excluded, the
 * per-cup topping weight, and the topping codes for the 31 and 24 pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Print.JobList
{
    /// <summary>
    /// Pure helpers for printing the order QR code.
    /// </summary>
    public static class JobListQrCodeHelper
    {
        /// <summary>
        /// True only for a barcode whose trimmed text is IGN in any letter case; null or blank
        /// gives false.
        /// </summary>
        public static bool IsIgnoredInQrCode(string barcode)
        {
            return !string.IsNullOrWhiteSpace(barcode)
                && string.Equals(barcode.Trim(), "IGN", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Per-cup topping weight for QR code status 31 / 24.
        /// </summary>
        public static int ComputePerCupToppingWeight(IEnumerable<JobListItemData> printList, decimal cupQty)
        {
            if (printList == null)
            {
                return 0;
            }

            // A zero or negative cup count is replaced by one as the divisor.
            var checkCup = cupQty > 0 ? cupQty : 1;
            // The two partial sums together cover every line, so the result is the ceiling of the
            // total Cost*Qty divided by cups. Example: lines costing 3x1 and 2x2 with 2 cups give
            // 7/2=3.5, rounded up to 4. A negative result is clamped to 0.
            var noModifierAmt = printList
                .Where(x => x.Condition == ItemConditionEnum.UnChanged || x.Condition == ItemConditionEnum.Instruction)
                .Sum(x => x.Cost * x.Qty);
            var result = (int)Math.Ceiling(
                (printList.Where(x => x.Condition != ItemConditionEnum.UnChanged && x.Condition != ItemConditionEnum.Instruction)
                    .Sum(x => x.Cost * x.Qty) + noModifierAmt)
                / checkCup);
            return result >= 0 ? result : 0;
        }

        /// <summary>
        /// 31-page topping code by level.
        /// </summary>
        public static string Format31ToppingCode(int toppinInt)
        {
            // Levels of 0 or less, 1, 2, and 3 or more each map to one fixed code.
            if (toppinInt <= 0)
            {
                return "SI0014";
            }

            if (toppinInt == 1)
            {
                return "SI0015";
            }

            if (toppinInt == 2)
            {
                return "SI0016";
            }

            return "SI0017";
        }

        /// <summary>
        /// 24-page topping level code (1100 + level*100), level clamped to 0–5.
        /// </summary>
        public static int Format24ToppingLevel(int toppinInt)
        {
            // Example: level 3 gives 1400, -2 gives 1100, and 9 is clamped to 5 and gives 1600.
            var level = toppinInt < 0 ? 0 : toppinInt;
            if (level > 5)
            {
                level = 5;
            }

            return level * 100 + 1100;
        }
    }
}
