/*
 * Converts between decimal money amounts and integer cents, always rounding to two places with
 * SystemConstants.MONEY_MIDPOINT_ROUNDING.
 */
using System;
using Ralvario.Infrastructure.Common.Config;

namespace Ralvario.Infrastructure.Common.Helper
{
    public class DigitHelper
    {
        /// <summary>
        /// 货币金额转支付金额
        /// </summary>
        public static int MoneyToCent(decimal amount)
        {
            // Example: 12.346 rounds to 12.35 and becomes 1235; an amount outside int range throws
            // OverflowException on the cast.
            return (int)(MoneyRounding(amount) * 100);
        }

        /// <summary>
        /// 货币金额取2位小数
        /// </summary>
        /// <param name="amount"></param>
        /// <returns></returns>
        public static decimal MoneyRounding(decimal amount)
        {
            return Math.Round(amount, 2, SystemConstants.MONEY_MIDPOINT_ROUNDING);
        }

        /// <summary>
        /// 分转元
        /// </summary>
        public static decimal MoneyCentToDollar(int amount)
        {
            // Example: 1235 becomes 12.35.
            return MoneyRounding(decimal.Parse(amount.ToString()) / 100);
        }
    }
}
