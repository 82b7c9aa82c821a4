/*
 * Defines the login request a client sends, and the values its signature is computed from.
 * GetSignKeys gathers the product code, the timestamp, the machine ID, the client unique ID and a
 * system key from StaticConfig. A signer or verifier must use these values in this same order.
 */
namespace Ralvario.Quokka.DataModel.Auth
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Ralvario.Infrastructure.Common.Config;

    public class LoginReq
    {
        /// <summary>
        /// ProductCode is the first value in the signed key array, so changing it invalidates an
        /// existing Signature.
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 客户端
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        ///  时间戳（取utc时间）
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// 登录用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 登陆类型
        /// </summary>
        public int LoginType { get; set; }

        /// <summary>
        /// 登录密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 机器码
        /// </summary>
        [MaxLength(15)]
        public string MachineID { get; set; }

        /// <summary>
        /// 本地数据库设备唯一
        /// </summary>
        [MaxLength(100)]
        public string ClientUniqueID { get; set; }

        /// <summary>
        /// 业务签名
        /// </summary>
        public string Signature { get; set; }

        [Obsolete("添加了ProductCode，该字段作废")]
        public int MachineType { get; set; }

        /// <summary>
        /// 用于计算签名的字段
        /// </summary>
        public string[] GetSignKeys()
        {
            // Position is significant. A null property stays a null entry rather than being
            // dropped, and UserName, Password and LoginType are not signed.
            return new string[]
                {
                    this.ProductCode,
                    this.Timestamp.ToString(),
                    this.MachineID,
                    this.ClientUniqueID,
                    StaticConfig.Settings.SystemKey };
        }
    }
}
