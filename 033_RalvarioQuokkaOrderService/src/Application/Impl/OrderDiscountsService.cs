/*
 * Reads an order's discount rows through the repository, always by order number, and derives the
 * largest IDNo and the totals of rows typed "POINT" from them. Each helper returns zero, or a pair
 * of zeros, when the order has no rows at all or no point rows.
 */
using Ralvario.Infrastructure.Common.DDD;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using System;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class OrderDiscountsService : BaseService<OrderDiscounts, IOrderDiscountsRepository>, IOrderDiscountsService
    {
        public IEnumerable<OrderDiscounts> ListOrderDiscountsByDiscountsType(string orderNo, string discountsType)
        {
            // DiscountType is matched with string ==, which is ordinal and case-sensitive; the
            // filter runs only when the result is enumerated.
            return GetRepository().ListByParentId(orderNo).Where(x => x.DiscountType == discountsType);
        }

        public IEnumerable<OrderDiscounts> ListOrderDiscountsByOrderNo(string orderNo)
        {
            return GetRepository().ListByParentId(orderNo);
        }

        public int GetMaxIDNo(string orderNo)
        {
            var list = GetRepository().ListByParentId(orderNo);
            // Zero means the order has no discount rows; otherwise the result is the largest IDNo,
            // so rows 1, 4 and 2 give 4.
            if (list == null || !list.Any())
                return 0;
            return list.Max(od => od.IDNo);
        }

        public decimal GetActualPointsAmount(string orderNo)
        {
            var list = GetRepository().ListByParentId(orderNo);
            if (list == null || !list.Any())
                return 0m;
            // Only "POINT" rows count, and their Amount values are summed, so 5 and 2.5 give 7.5.
            list = list.Where(x => x.DiscountType == "POINT");
            if (list == null || !list.Any())
                return 0m;
            else
                return list.Sum(x => x.Amount);
        }

        public Tuple<decimal, decimal> GetActualPointsAndAmount(string orderNo)
        {
            var list = GetRepository().ListByParentId(orderNo);
            if (list == null || !list.Any())
                return new Tuple<decimal, decimal>(0m,0m);
            // Item1 of the result is the summed Amount and Item2 the summed PointsUsed, both over
            // the point rows only.
            list = list.Where(x => x.DiscountType == "POINT");
            if (list == null || !list.Any())
                return new Tuple<decimal, decimal>(0m, 0m);
            else
                return new Tuple<decimal, decimal>(
                    list.Sum(x => x.Amount),
                    list.Sum(x=>x.PointsUsed)
                    );
        }
    }
}
