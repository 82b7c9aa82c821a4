using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 支付方式
    /// </summary>
    [TableName("payment")]
    public class PaymentMethod : AbstractBaseEntity
    {
        /// <summary>
        /// 编码
        /// </summary>
        [IdField]
        public string Code { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string Payment { get; set; }

        /// <summary>
        /// 在列表上显示
        /// </summary>
        public bool ShowOnList { get; set; }

        /// <summary>
        /// 加收比例
        /// </summary>
        public decimal SurchargeRate { get; set; }

        /// <summary>
        /// EFTPOS支付
        /// </summary>
        public bool EFTPOSPayment { get; set; }

        /// <summary>
        /// 指定设备 <see cref="LinkToDeviceEnum"/>
        /// </summary>
        public LinkToDeviceEnum LinkToDevice { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        [OrderByField]
        public int OrderIndex { get; set; }

        /// <summary>
        /// 收银台支付
        /// </summary>
        public bool CounterPayment { get; set; }

        /// <summary>
        /// 自助设备可选
        /// </summary>
        public bool SupportSelfPad { get; set; }

        /// <summary>
        /// 收银员可选
        /// </summary>
        public bool SupportCasher { get; set; }

        /// <summary>
        /// 点菜端可选
        /// </summary>
        public bool SupportOrderingTerminal { get; set; }
        
        /// <summary>
        /// 特殊加收比例(一般用于小费)
        /// </summary>
        public decimal SpecialChargeRate { get; set; }
        
        /// <summary>
        /// XERO Account Code
        /// </summary>
        public string XeroAccountCode { get; set; }
        
        
        /// <summary>
        /// XERO Account Id
        /// </summary>
        public string XeroAccountId { get; set; }
        
        /// <summary>
        ///  是否是外卡模式支付
        /// </summary>
        /// <returns></returns>
        public bool IsMotoEFTPOS()
        {
            // True only when the method is linked to an EFTPOS device and its Payment name
            // contains "MOTO".
            return LinkToDevice == LinkToDeviceEnum.EFTPOS && ValidateEFTPOSIsMoto(Payment);
        }
        /// <summary>
        /// 验证EFTPOS通道是否为外卡模式
        /// </summary>
        /// <param name="channelName"></param>
        /// <returns></returns>
        public static bool ValidateEFTPOSIsMoto(string channelName)
        {
            // Ordinal, case-sensitive match, so "moto" does not count. A null channelName throws
            // NullReferenceException.
            if (channelName.Contains("MOTO"))
            {
                return true;
            }
            return false;
        }

    }
}
