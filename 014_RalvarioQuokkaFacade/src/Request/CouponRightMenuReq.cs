/*
 * Describes one order line sent with a coupon rights query: item group, category and code, amount,
 * quantity, order time, required points, price kind, line number and condition.
 */
using Ralvario.Quokka.Common.Enums;
using System;

namespace Ralvario.Quokka.Facade.Request
{
    

    public class CouponRightMenuReq
    {
        public string ItemGroup { get; set; }

        public string ItemCategory { get; set; }

        public string ItemCode { get; set; } 

        public decimal Amount { get; set; }

        /// <summary>
        /// ItemNumber is a decimal, so fractional quantities can be sent.
        /// </summary>
        public decimal ItemNumber { get; set; }

        public DateTime OrderTime { get; set; }

        public decimal RequiredPoints { get; set; }

        public int PriceKind { get; set; }

        public int IDNo { get; set; }
        public ItemConditionEnum Condition { get; set; }
    }
}
