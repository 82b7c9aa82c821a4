using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// 优惠券有效性
    /// </summary>
    public class ValidDiscountCouponDTO
    {
        /// <summary>
        /// 优惠券ID
        /// </summary>
        public long CouponId { get; set; }

        /// <summary>
        /// 优惠券类型
        /// </summary>
        public int CouponType { get; set; }

        /// <summary>
        /// 优惠抵扣值，金额或百分比
        /// </summary>
        public decimal CouponValue { get; set; }

        /// <summary>
        /// 开始生效时间
        /// </summary>
        public DateTime AvailableStartTime { get; set; }

        /// <summary>
        /// 失效时间
        /// </summary>
        public DateTime AvailableEndTime { get; set; }

        /// <summary>
        /// 优惠券适用的范围对象
        /// </summary>
        public IList<ValidDiscountCouponTargetDTO> TargetList { get; set; }

        /// <summary>
        /// 优惠券优惠值
        /// </summary>
        public decimal PrivilegeAmount { get; set; }

        /// <summary>
        /// 优惠券可用说明
        /// </summary>
        public string CouponAvailableDesc { get; set; }

    }
}
