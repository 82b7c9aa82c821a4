/*
 * Checks which discounts a customer can use on an order by sending the order to the coupon service
 * and reshaping its answer for the caller. ValidPreferential converts money from decimal units to
 * integer cents and dates to longs on the way in. On the way out it converts cents back to decimal
 * units and longs back to DateTime. Menu items read through MenuItemRepository supply the point
 * costs for items payable with points and the display names of exchange targets. Merchant and
 * branch come from RequestContext, which must be set before the call.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common;
using Ninject;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Quokka.Crm.Service.Queries;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Crm
{
    /// <summary>
    /// Both injected properties must be set by Ninject before ValidPreferential runs; the class
    /// keeps no other state between calls.
    /// </summary>
    public class CouponFacade
    {
        [Inject]
        public ICouponService CouponService { set; get; }

        [Inject]
        public IMenuItemRepository MenuItemRepository { get; set; }

        /// <summary>
        /// Throws MessageException with the service's message when validation fails. Otherwise it
        /// returns the mapped DTO with coupons, exchange rules and the redeem rule, an optional
        /// reward rule, and product exchange rules built here from the order lines.
        /// </summary>
        public Ralvario.Quokka.Facade.Dtos.ValidDiscountDTO ValidPreferential(CouponRightReq rightReq)
        {
            var req = EntityUtils.Mapper<CouponRightReq, CouponRightQuery>(rightReq);
            // decimal.ToInt32 truncates toward zero, so 12.345 becomes 1234 cents; a value beyond
            // the Int32 range throws OverflowException.
            req.totalAmount = decimal.ToInt32(rightReq.TotalAmount * 100);

            List<CouponRightMenu> menus = new List<CouponRightMenu>();
            foreach (var menu in rightReq.OrderMenuList)
            {
                var orderMenu = EntityUtils.Mapper<CouponRightMenuReq, CouponRightMenu>(menu);
                orderMenu.orderTime = DateUtils.ConvertDateTimeToLong(menu.OrderTime);

                // Each line amount gets the same truncating cents conversion, and its order time
                // is sent as a long through DateUtils.
                orderMenu.amount = decimal.ToInt32(menu.Amount * 100);
                menus.Add(orderMenu);
            }

            // The branch comes from the request context, not from the incoming request object.
            req.branchId = RequestContext.BranchId;
            req.orderMenuList = menus;

            req.prePayTime = DateUtils.ConvertDateTimeToLong(rightReq.PrePayTime);

            RespMessage<Ralvario.Quokka.Crm.Service.Dommain.Dtos.ValidDiscountResp> response= this.CouponService.ValidPreferential(RequestContext.MerchantId, rightReq.CustomerId, req);
            if (!response.isSuccess())
            {
                LogHelper.Info(string.Format("Get member coupon info fail:{0}", response.Message));
                throw new MessageException(response.Message);
            }

            var result = EntityUtils.Mapper<ValidDiscountResp, ValidDiscountDTO>(response.Data);
            // The service returns cents; dividing by 100m gives decimal units, so 1550 becomes
            // 15.50.
            result.MaxPrivilege = response.Data.MaxPrivilege / 100m;

            //兑换码
            IList<ValidDiscountExchangeRuleDTO> exchangeRule = EntityUtils.MapperList<ValidDiscountExchangeRuleResp, ValidDiscountExchangeRuleDTO>(response.Data.ExchangeRules);
            //重兑码
            RedeemRuleDTO redeemRuleDto = EntityUtils.Mapper<RedeemRuleResp, RedeemRuleDTO>(response.Data.RedeemRule);
            // The redeem rule is mapped unconditionally, while the reward rule below is set only
            // when the service returned one.
            result.RedeemRule = redeemRuleDto;

            //加赠
            if (response.Data.RewardRule != null)
            {
                RewardRuleDTO rewardRuleDTO = EntityUtils.Mapper<RewardRuleResp, RewardRuleDTO>(response.Data.RewardRule);
                result.RewardRule = rewardRuleDTO;
            }

            //产品兑换积分列表集合
            IList<ValidDiscountExchangeRuleDTO> exchangeRuleProduct = new List<ValidDiscountExchangeRuleDTO>();
            //如果菜单可以兑换产品
            if (result.PointModeProduct )
            {
                // Each NEW order line whose menu item has a nonzero point cost for its price kind
                // becomes a product exchange entry when Point covers cost times quantity. For
                // example, 50 points times 3 items needs Point of at least 150. Each line is
                // compared with the full balance, not with what earlier lines took.
                foreach (var orderItem in rightReq.OrderMenuList)
                {
                    
                    if (orderItem.Condition == Ralvario.Quokka.Common.Enums.ItemConditionEnum.NEW)
                    {

                        //寻找是否存在菜单的兑换积分
                        MenuItem menuItem = MenuItemRepository.GetById(orderItem.ItemCode);

                        if (menuItem != null)
                        {
                            // An unknown price kind yields 0, which makes the nonzero check below
                            // skip the line.
                            decimal redeemPoints = GetRedeempointsByPriceKind(orderItem.PriceKind,menuItem);
                            decimal payRedeemPoints = redeemPoints * orderItem.ItemNumber ;
                            //有兑换积分

                            if (redeemPoints != 0)
                            {
                                if (result.Point >= payRedeemPoints)
                                {

                                    ValidDiscountExchangeRuleDTO product = new ValidDiscountExchangeRuleDTO();

                                    product.ExchangeTargetCode=orderItem.ItemCode;
                                    
                                    product.ExchangeTargetName = GetExchangeTargetName(orderItem.PriceKind,menuItem);
                                    // The cast drops any fractional part of ItemNumber.
                                    product.ExchangeNumberCount = (int)orderItem.ItemNumber;
                                    product.RedeemPoint = payRedeemPoints;
                                    product.IDNo = orderItem.IDNo;
                                    exchangeRuleProduct.Add(product);
                                }

                            }

                        }


                    }
                   
                }
            }
            
            // This is always a list, and it is empty when PointModeProduct is false or no line
            // qualifies.
            result.ProductExchangeRules = exchangeRuleProduct;




            //兑换详细描述取商品描述
            if (exchangeRule != null && exchangeRule.Count > 0)
            {
                foreach (var mf in exchangeRule)
                {
                    MenuItem item = MenuItemRepository.GetById(mf.ExchangeTargetCode);
                    if (item != null)
                    {
                        // Description1 is used when Description2 is blank or the request uses the
                        // default language; otherwise Description2 is used.
                        if(string.IsNullOrWhiteSpace(item.Description2)||RequestThread.IsDefaultLanguage())
                        {
                            mf.ExchangeTargetName = item.Description1;
                        }
                        else
                        {
                            mf.ExchangeTargetName = item.Description2;
                        }
                       
                    }
                }
            }

            result.ExchangeRules = exchangeRule;


            // The mapper copies the coupons. The loop below then fills the fields that need
            // conversion by finding the source coupon with the same CouponId.
            IList<ValidDiscountCouponDTO> couponRespList = EntityUtils.MapperList<ValidDiscountCouponResp, ValidDiscountCouponDTO>(response.Data.CouponList);

            //修改优惠券生效时间/ 失效时间 /抵扣金额/兑换范围
            if (couponRespList != null )
            {
                foreach (var couponDto in couponRespList)
                {
                    foreach (var dataCoupon in response.Data.CouponList)
                    {
                        // If several source coupons share an id, the last match overwrites the
                        // earlier ones.
                        if (couponDto.CouponId.Equals(dataCoupon.CouponId ))
                        {
                            couponDto.AvailableStartTime = DateUtils.ConvertLongToDateTime(dataCoupon.AvailableStartTime);

                            couponDto.AvailableEndTime = DateUtils.ConvertLongToDateTime(dataCoupon.AvailableEndTime);
                            // Converts cents to decimal units, as for MaxPrivilege.
                            couponDto.PrivilegeAmount= dataCoupon.PrivilegeAmount / 100m; 
                            //修改优惠券兑换范围
                            IList<ValidDiscountCouponTargetDTO> couponTarget = EntityUtils.MapperList<ValidDiscountCouponTargetResp, ValidDiscountCouponTargetDTO>(dataCoupon.TargetList);
                            
                            couponDto.TargetList = couponTarget;
                            
                        }


                    }

                }
            }

            result.CouponList = couponRespList;

            return result;
        }

        /// <summary>
        /// PriceKind 0 to 3 selects RequiredPoints1 to RequiredPoints4; any other value returns 0.
        /// </summary>
        private decimal GetRedeempointsByPriceKind(int PriceKind, MenuItem menuItem)
        {
            if (PriceKind == 0)
            {
                return menuItem.RequiredPoints1;
            }
            else if (PriceKind == 1)
            {
                return menuItem.RequiredPoints2;
            }
            else if (PriceKind == 2)
            {
                return menuItem.RequiredPoints3;
            }
            else if (PriceKind == 3)
            {

                return menuItem.RequiredPoints4;
            }


            return 0;
        }

        /// <summary>
        /// Items without Multiple return Description1 alone. Multiple items append the sub
        /// description for the price kind in brackets, so kind 1 gives "Description1
        /// [SubDescription1]". A Multiple item whose kind is outside 0 to 3 gets an empty string.
        /// </summary>
        private string GetExchangeTargetName(int PriceKind,MenuItem menuItem)
        {


                if (menuItem.Multiple == false )
                {

                    return menuItem.Description1;
                }
                else
                {
                    if (PriceKind == 0)
                    {
                        return menuItem.Description1 + " [" + menuItem.SubDescription + "]";
                    }
                    else if (PriceKind == 1)
                    {
                        return menuItem.Description1 + " [" + menuItem.SubDescription1 + "]";
                    }
                    else if (PriceKind == 2)
                    {
                        return menuItem.Description1 + " [" + menuItem.SubDescription2 + "]";
                    }
                    else if (PriceKind == 3)
                    {

                        return menuItem.Description1 + " [" + menuItem.SubDescription3 + "]";
                    }

                }

            return "";
        }

    }
}
