/*
 * Builds and checks an order version string that shows whether an order changed between being read
 * and being written. GetUpdateVersion joins the sale total, paid amount, item count and payment
 * count with underscores. The two compare methods split such a string and match its first three
 * parts against the current OrderHead, ignoring the fourth. OnlineVersionCompare differs only in
 * adding Tips to the sale total before comparing.
 */
using System;
using System.Linq;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Common;

namespace Ralvario.Quokka.Order.Service.Domain.Service
{
    public class OrderVersionResolver
    {
        public static string GetUpdateVersion(OrderHead orderHead)
        {
            var saleTotolAmount = orderHead.SaleTotalAmount;
            var paidamount = orderHead.PaidAmount;


            // Amounts are written with two decimals, so a total of 12.5 with 10 paid, 3 items and
            // 1 payment gives "12.50_10.00_3_1". Both this formatting and decimal.Parse below use
            // the current culture's decimal separator.
            return saleTotolAmount.ToString("#0.00") + "_" + paidamount.ToString("#0.00")
                + "_" + orderHead.OrderItems.Count().ToString()+ "_" + orderHead.PaymentCount.ToString();
        }

        public static bool VersionCompare(OrderHead orderHead, string otherVersion)
        {
            // A null or empty version is reported as a request error, and that check runs before
            // the null-order check.
            if (string.IsNullOrEmpty(otherVersion))
            {
                throw new MessageException(QuokkaMessageType.RequestArgError, "Order Version");
            }
            // A missing order never matches any version.
            if (orderHead == null)
            {
                return false;
            }
            // RemoveEmptyEntries drops empty parts, so a string with fewer than three parts throws
            // when indexed, and a non-numeric part throws from Parse.
            var versions = otherVersion.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            var othersaleTotolAmount = decimal.Parse(versions[0]);
            var otherpaidamount = decimal.Parse(versions[1]);
            var itemCount = int.Parse(versions[2]);

            var saleTotolAmount = orderHead.SaleTotalAmount;
            var paidamount = orderHead.PaidAmount;

            // Sale totals match within 0.005 inclusive, but paid amounts must differ by strictly
            // less than 0.005. So 12.50 against 12.505 matches on the total, while 10.00 against
            // 10.005 fails on paid.
            bool result = Math.Abs(othersaleTotolAmount - saleTotolAmount) <= 0.005m
                && Math.Abs(paidamount - otherpaidamount) < 0.005m
                ;
            if (result)
            {
                // The item count is checked only once the amounts agree, and the payment-count
                // part is never read.
                result = orderHead.OrderItems.Count() == itemCount;
            }
            return result;
        }

        public static bool OnlineVersionCompare(OrderHead orderHead, string otherVersion)
        {
            if (string.IsNullOrEmpty(otherVersion))
            {
                throw new MessageException(QuokkaMessageType.RequestArgError, "Order Version");
            }
            if (orderHead == null)
            {
                return false;
            }
            var versions = otherVersion.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            var othersaleTotolAmount = decimal.Parse(versions[0]);
            var otherpaidamount = decimal.Parse(versions[1]);
            var itemCount = int.Parse(versions[2]);

            // Tips are included here, so a version total of 22.00 matches a 20.00 sale carrying
            // 2.00 in tips.
            var saleTotolAmount = orderHead.SaleTotalAmount + orderHead.Tips;
            var paidamount = orderHead.PaidAmount;

            bool result = Math.Abs(othersaleTotolAmount - saleTotolAmount) <= 0.005m
                && Math.Abs(paidamount - otherpaidamount) < 0.005m
                ;
            if (result)
            {
                result = orderHead.OrderItems.Count() == itemCount;
            }
            return result;
        }
    }
}
