using System.Collections.Generic;

namespace Ralvario.Quokka.DataModel.Auth
{
    using Newtonsoft.Json;

    /// <summary>
    /// Login result for a device; LoginResult and LoginMsg are marked JsonIgnore, so they never
    /// leave the process in serialized JSON.
    /// </summary>
    public class LoginResp
    {
        /// <summary>
        /// 登录结果
        /// </summary>
        [JsonIgnore]
        public bool LoginResult { get; set; }

        /// <summary>
        /// 登录消息
        /// </summary>
        [JsonIgnore]
        public string LoginMsg { get; set; }

        /// <summary>
        /// Token
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Token过期时间
        /// </summary>
        public long ExpireUtcTime { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 权限数据
        /// </summary>
        public IList<PermissionResp> Permissions { get; set; }

        /// <summary>
        /// 订阅产品信息
        /// </summary>
        public IList<SubscriptionProductResp> Subscriptions { get; set; }
        
        /// <summary>
        /// 功能配置方式1：联网同步配置，0：本地手动配置
        /// </summary>
        public int ConfigType { get; set; }    
        /// <summary>
        /// 最大百分比折扣限制值
        /// </summary>
        public decimal MaxPercentageDiscount { get; set; }

        /// <summary>
        /// 最大金额折扣限制值
        /// </summary>
        public decimal MaxCashDiscount { get; set; }
    }

    /// <summary>
    /// One permission granted to the logged-in user, carried as a plain string.
    /// </summary>
    public class PermissionResp
    {
        public string Permission { get; set; }
    }

    /// <summary>
    /// Product the account subscribes to, paired with its price product type.
    /// </summary>
    public class SubscriptionProductResp
    {
        public string ProductCode { get; set; }

        public string PriceProductType { get; set; }
    }
}
