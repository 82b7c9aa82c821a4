/*
 * Gathers loyalty, voucher, discount and customer-lookup settings into one class marked Obsolete
 * as a whole, so naming the type anywhere raises a compiler warning. No method fills it and no
 * initializer sets a value, so every property starts at its type default.
 */
using System;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 3.6 参数-积分礼品
    /// </summary>
    [Obsolete("所有字段已停用")]
    public class ProfileCRM
    {
        /// <summary>
        /// MaxDiscountPercentage and RedeemPointsRate carry no attribute of their own and rely on
        /// the class-level one. MaxDiscountPercentage starts at 0 here, not at the 10 Profile gives
        /// it.
        /// </summary>
        [Obsolete("功能变更配置失效：暂不支持礼品卡")]
        public int DiscountRateEnterMode { get; set; }
        //最大折扣%
        public decimal MaxDiscountPercentage { get; set; }
        [Obsolete("功能变更配置失效：暂不支持礼品卡")]
        //最大折扣$
        public decimal MaxDollarDiscount { get; set; }
        
        /// <summary>
        /// Profile has no property named GiftcardExpireDays, ShowMemberIDOnOrderScreen,
        /// OnlyShowMemberFirstName or CheckVoucherIDViaInternet, so these four values exist only in
        /// this class.
        /// </summary>
        [Obsolete("功能变更配置失效：暂不支持礼品卡")]
        //礼品券过期天数
        public int GiftcardExpireDays { get; set; }
        
        [Obsolete("功能变更配置失效：云端功能")]
        //输入VIP会员卡强制VIP折扣
        public bool ForceVIPDiscount { get; set; }
        [Obsolete("功能变更配置失效：云端功能")]
        //送折价卡
        public bool AutoIssueVoucher { get; set; }
        [Obsolete("功能变更配置失效：云端功能")]
        //折价卡质点
        public decimal VoucherSalesAmount { get; set; }
        [Obsolete("功能变更配置失效：云端功能")]
        //折价卡描述
        public string VoucherDescription { get; set; }
        [Obsolete("功能变更配置失效：云端功能")]
        public int PromotionDiscountTerm { get; set; }
        [Obsolete("功能变更配置失效：云端功能")]
        //启用会员积分功能 
        public bool LoyaltyReward { get; set; }
        [Obsolete("功能变更配置失效：云端功能")]
        //奖励积分
        public decimal RewardPointsRate { get; set; }

        //兑换消费积分的兑换点数
        public decimal RedeemPointsRate { get; set; }
        [Obsolete("功能变更配置失效：云端功能")]
        //VIP折扣 0.暂没有奖励系统 1.按消费金额可奖励积分 2.按消费金额可奖励积分，然后在VIP卡上标明 3.光盘码数量
        public int RewardsKind { get; set; }
        [Obsolete("界面流程已重新设计采用默认行为")]
        //查询客户时默认按：1.CustomerID. 2.电话. 3.地址. 4.PostCode. 5.出生日期年. 6.会员卡号. 7.自定义.
        public int VIPDefaultSearch { get; set; }
        [Obsolete("界面流程已重新设计采用默认行为")]
        //输入电话订单输入客户资料默认为...
        public string DefaultVIPState { get; set; }
        //必输客户名
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool CompulsoryEnterCustomerName { get; set; }
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool RemindVIPBirthday { get; set; }
        //显示会员号码
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool ShowMemberIDOnOrderScreen { get; set; }
        //只显示姓
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool OnlyShowMemberFirstName { get; set; }
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool CheckVoucherIDViaInternet { get; set; }

    }
}
