namespace Ralvario.Quokka.Facade.Dtos.CRM
{
    /// <summary>
    /// 根据手机号调excel导入接口时，
    /// 如果手机号客户已经创建那么，更新客户，并反馈已有会员
    /// 如果客户未创建，那么创建一个新的用户，并反馈新会员编码
    /// </summary>
    public class CRMGuestDTO
    {
        /// <summary>
        /// 客户ID，更新时候需要带上
        /// </summary>
        public long GuestId { get; set; }

        /// <summary>
        /// 集团ID
        /// </summary>
        public string MerchantId { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 预约次数
        /// </summary>
        public int Times { get; set; }

        /// <summary>
        /// 会员Id
        /// </summary>
        public long CustomerId { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        public string MemberCode { get; set; }

        /// <summary>
        /// 会员昵称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 电话区号
        /// </summary>
        public string PhoneRegion { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 预约单绑定机器编码
        /// </summary>
        public string HardwareCode { get; set; }
        /// <summary>
        /// 第一次预约时间，检查更新时候注意逻辑
        /// </summary>
        public long? FirstReservationTime { get; set; }
        /// <summary>
        /// 最后一次预约时间
        /// </summary>
        public long? LastReservationTime { get; set; }
        /// <summary>
        /// 家庭住址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Gender { get; set; }
        /// <summary>
        /// 客户备注
        /// </summary>
        public string Notes { get; set; }
        /// <summary>
        /// 生日
        /// </summary>
        public string Birthday { get; set; }
        /// <summary>
        /// pos是否使用crm账户销售礼品卡
        /// </summary>
        public bool EnableAccountSales { get; set; }


    }

}
