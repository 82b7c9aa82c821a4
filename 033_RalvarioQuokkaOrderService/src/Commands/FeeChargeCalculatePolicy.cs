/*
 * Decides whether other charges and a service charge apply to an order. Other charges follow a
 * single flag. The service charge needs its flag on plus a matching charge scope, searched in
 * three tiers: special-date scopes covering the order's date, then weekly scopes listing its
 * weekday, then universal scopes. Each tier keeps only the scopes that ApplyCope enables for the
 * order type and hands them to AllowScope, which tests the order time against each scope's daily
 * window, including windows that cross midnight. A lower tier is tried whenever the tier above it
 * finds no match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Order.Service.Commands
{
    /// <summary>
    /// 服务费的策略
    /// </summary>
    public class FeeChargeCalculatePolicy
    {
        /// <summary>
        /// 0 或者 1
        /// </summary>
        public int CalculateOtherChargeKind { get; set; }

        /// <summary>
        /// 是否应用其他费用
        /// </summary>
        public bool CalculateOtherCharge { get; set; }

        /// <summary>
        /// 是否应用服务费
        /// </summary>
        public bool CalculateServiceCharge { get; set; }
        /// <summary>
        /// 服务费开始时间
        /// </summary>
        public DateTime? SurchargeStartTime { get; set; }
        /// <summary>
        /// 服务费结束时间
        /// </summary>
        public DateTime? SurchargeEndTime { get; set; }

        /// <summary>
        /// When this is null or empty, AllowCalcServiceCharge returns false even if
        /// CalculateServiceCharge is true.
        /// </summary>
        public IEnumerable<ChargeScope> ChargeScopes { get; set; }
        /// <summary>
        /// 是否允许计算其他费
        /// </summary>
        /// <returns></returns>
        public bool AllowCalcOtherCharge()
        {
            // Depends only on the flag; no date, order type or scope affects other charges.
            return CalculateOtherCharge;
        }

        /// <summary>
        /// 是否允许计算服务费
        /// </summary>
        /// <param name="orderDate"></param>
        /// <param name="orderType"></param>
        /// <returns></returns>
        public bool AllowCalcServiceCharge(DateTime orderDate, OrderTypeEnum orderType)
        {
            // Stays false unless a tier's AllowScope call returns true, so a disabled flag or
            // empty scopes fall straight through to the final return.
            bool result = false;
            if(CalculateServiceCharge)//计算服务费
            {
                if (ChargeScopes?.Any() ?? false)
                {
                    //优先特定日期(特定日期 > 每周的固定日期 > 每一天服务费)
                    DateTime startTime = Convert.ToDateTime(orderDate.ToString("yyyy-MM-dd"));
                    // The date range is compared against the order's date at midnight, so a scope
                    // ending on the same calendar day still covers an order placed late that day.
                    var specialChargeList = ChargeScopes.Where(x =>
                    {
                        if (x.Model == ChargeScopeModelEnum.SpecialDate && ApplyCope(x, orderType))
                        {
                            if (x.SpecialStartDate <= startTime && x.SpecialEndDate >= startTime)
                            {
                                return true;
                            }
                        }

                        return false;
                    }).ToList();
                    if (specialChargeList !=null && specialChargeList.Any())
                    {
                        // Sorting newest first only changes which scope is tested first;
                        // AllowScope returns true as soon as any one matches.
                        specialChargeList = specialChargeList.OrderByDescending(x => x.CreatedAt).ToList();
                        result = AllowScope(specialChargeList,orderDate);
                    }

                    //每周固定日期
                    if (!result)
                    {
                        // The weekday is converted to a 1 to 7 number and compared with the
                        // integer value of each entry in FreDayOfWeekList.
                        int weekValue = FormatUtils.DayOfWeek1_7(orderDate);

                        // A special-date scope that matched the date but failed its time window
                        // does not stop this tier: the order is checked again here.
                        var weekChargeList = ChargeScopes.Where(x => x.Model == ChargeScopeModelEnum.Week &&  ApplyCope(x, orderType) && x.FreDayOfWeekList.Any(p => (int)p == weekValue)).ToList();
                        if (weekChargeList !=null &&  weekChargeList.Any())
                        {
                            weekChargeList = weekChargeList.OrderByDescending(x => x.CreatedAt).ToList();
                            result = AllowScope(weekChargeList, orderDate);
                        }
                    }

                    //每一天
                    if (!result)
                    {
                       // The every day tier checks each matching every day scope's time window
                       // through AllowScope.
                       var everyDayChargeList = ChargeScopes.Where(p => p.Model == ChargeScopeModelEnum.Universal && ApplyCope(p, orderType)).ToList();
                        if(everyDayChargeList !=null && everyDayChargeList.Any())
                        {
                            everyDayChargeList = everyDayChargeList.OrderByDescending(x => x.CreatedAt).ToList();
                            // Universal scopes have no date filter, so they are tried for any date
                            // once both higher tiers have found nothing.
                            result = AllowScope(everyDayChargeList, orderDate);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 订单日期是否在收费策略范围内
        /// </summary>
        /// <param name="specialChargeList"></param>
        /// <param name="orderDate"></param>
        /// <returns></returns>
        bool AllowScope(List<ChargeScope> specialChargeList, DateTime orderDate)
        {
            // Returns true at the first scope whose window contains orderDate. A null or empty
            // list, or no containing window, gives false.
            if (specialChargeList !=null &&  specialChargeList.Any())
            {
                foreach (var x in specialChargeList)
                {
                    // When the end is not before the start, the window lies within one day: for
                    // example, 11:00 to 15:00 contains an order at 12:30.
                    if(x.GetScopeEndDateTime(orderDate) >= x.GetScopeStartDateTime(orderDate))
                    {
                        if (x.GetScopeStartDateTime(orderDate) <= orderDate && x.GetScopeEndDateTime(orderDate) >= orderDate)
                         {
                             return true;
                         }
                    }
                    else if(x.GetScopeStartDateTime(orderDate) >= orderDate)
                    {
                        // This branch handles a window that crosses midnight when the order time
                        // is not after the start. The parsed long-date string gives the start of
                        // the order's day, so the test is whether the order falls between midnight
                        // and the scope end. If a scope yields 22:00 to 02:00, an order at 01:00
                        // matches and an order at 03:00 moves on to the next scope.
                        if (!(Convert.ToDateTime(orderDate.ToString("D")) <= orderDate && x.GetScopeEndDateTime(orderDate) >= orderDate))
                        {
                            continue;
                        }
                        return true;
                    }
                    else
                    {
                        // This branch handles a window that crosses midnight when the order is
                        // after the start. The upper bound becomes one second before the next
                        // day's midnight, so with 22:00 to 02:00 an order at 23:30 matches because
                        // it lies between 22:00 and 23:59:59.
                        var lastDay = orderDate.AddDays(1);
                        var tempLastDay = Convert.ToDateTime(lastDay.ToString("D").ToString());
                        var scopeEndDataTime = tempLastDay.AddSeconds(-1);
                        if (x.GetScopeStartDateTime(orderDate) <= orderDate && scopeEndDataTime >= orderDate)
                        {
                            return true;
                        }
                    }


                }
            }

            return false;
        }


        /// <summary>
        /// 是否应用
        /// </summary>
        /// <param name="scope"></param>
        /// <param name="orderType"></param>
        /// <returns></returns>
        bool ApplyCope(ChargeScope scope, OrderTypeEnum orderType)
        {
            // Maps each order type to the matching Apply flag on the scope.
            switch (orderType)
            {
                case OrderTypeEnum.TableServiceDineIn:
                    return scope.ApplyOnDineIn;
                case OrderTypeEnum.PhoneOrderTakeaway:
                    return scope.ApplyOnTakeaway;
                case OrderTypeEnum.PhoneOrderPickUp:
                    return scope.ApplyOnPickup;
                case OrderTypeEnum.PhoneOrderDelivery:
                    return scope.ApplyOnDelivery;
                case OrderTypeEnum.QuickSaleTakeaway:
                    return scope.ApplyOnQuickSale;
            }

            // Any order type not listed above gets no scope, so a service charge never applies to
            // it.
            return false;
        }
    }
}
