/*
 * Order data for a coupon check, with branch, order number, int total, long prePayTime and the
 * order lines as an IList.
 */
using System.Collections.Generic;
namespace Ralvario.Quokka.Crm.Service.Queries
{
    public class CouponRightQuery
    {
        public string branchId { get; set; }
        public string orderNo { get; set; }
        public int totalAmount { get; set; }
        public long prePayTime { get; set; }
        public IList<CouponRightMenu> orderMenuList { get; set; }
    }
}
