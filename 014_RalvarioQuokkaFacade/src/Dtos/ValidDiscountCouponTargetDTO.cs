namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// 优惠券使用对象
    /// </summary>
    public class ValidDiscountCouponTargetDTO
    {
        /// <summary>
        /// 优惠券的适用类型,1，订单类型，2，菜品Category，3.菜品
        /// </summary>
        public string TargetType { get; set; }

        /// <summary>
        /// 优惠券适用的目标code
        /// </summary>
        public string TargetCode { get; set; }

        /// <summary>
        ///适用目标的名称
        /// </summary>
        public string TargetName { get; set; }
    }
}
