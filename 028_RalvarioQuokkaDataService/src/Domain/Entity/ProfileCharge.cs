/*
 * Holds four charge and tip settings, named as on Profile, in a class marked Obsolete as a whole
 * and per property, so any use draws compiler warnings; nothing here fills the values.
 */
using System;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.DDD;


namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 3.11 参数-附加收款设置
    /// </summary>
    [Obsolete("所有字段已停用")]
    public class ProfileCharge
    {
        //EFTPOS附加费是否计入Tips
        [Obsolete("功能变更配置失效：不支持操作")]
        public bool EFTPOSPaymentSurchargeApplyToTips { get; set; }
        //外卖费
        
        [Obsolete("功能变更配置失效：不支持操作")]
        public bool AutoAddDeliveryChargeForPhoneOrder { get; set; }
        [Obsolete("功能变更配置失效：不支持操作")]
        public string DeliveryChargeItemCode { get; set; }
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool PaymentChangeForwardToTips { get; set; }
    }
}
