using Ralvario.Infrastructure.Common.DDD;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application
{
    /// <summary>
    /// 订单优惠明细服务接口
    /// </summary>
    public interface IOrderDiscountsService : IBaseService<OrderDiscounts>
    {
        /// <summary>
        /// 按优惠类型查询单头的优惠列表
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        IEnumerable<OrderDiscounts> ListOrderDiscountsByDiscountsType(string orderNo, string discountsType);

        /// <summary>
        /// 按订单号查询
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        IEnumerable<OrderDiscounts> ListOrderDiscountsByOrderNo(string orderNo);
        /// <summary>
        /// 获取订单下最大idno
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        int GetMaxIDNo(string orderNo);

        /// <summary>
        /// 查询订单优惠金额
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        decimal GetActualPointsAmount(string orderNo);

        /// <summary>
        /// 订单优惠金额和优惠数量
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        System.Tuple<decimal,decimal> GetActualPointsAndAmount(string orderNo);
    }
}
