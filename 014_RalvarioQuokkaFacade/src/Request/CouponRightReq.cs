using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// Order context sent to look up coupon rights. CustomerId is optional and defaults to 0 when
    /// it is not given.
    /// </summary>
    public class CouponRightReq
    {
        /// <summary>
        /// 可选
        /// </summary>
        public long CustomerId { get; set; }
        /// <summary>
        /// 订单编号/购物车的编号 必填
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 当前订单总金额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 预约时间
        /// </summary>
        public System.DateTime PrePayTime { get; set; }
        /// <summary>
        /// 会员号
        /// </summary>
        public string MemberCode { get; set; }

        /// <summary>
        /// 商品列表 必填
        /// </summary>
        public List<CouponRightMenuReq> OrderMenuList { get; set; }

        
    }
}
