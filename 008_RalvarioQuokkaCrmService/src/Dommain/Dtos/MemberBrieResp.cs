namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    /// <summary>
    /// 会员简要信息
    /// </summary>
    public class MemberBrieResp
    {
        /// <summary>
        /// Member summary returned by lookups, with the linked guest data.
        /// </summary>
        private string MerchantId { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public string CustomerId { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string MemberCode { get; set; }
        /// <summary>
        /// 会员昵称
        /// </summary>
        public string Alias { get; set; }
        /// <summary>
        /// 邮箱地址
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 手机区号
        /// </summary>
        public string Region { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 硬件ID
        /// </summary>
        public string HardwareCode { get; set; }        
        /// <summary>
        /// 客户信息
        /// </summary>
        public MemberGuestInfoDTO GuestsInfo { get; set; }
    }
}
