using Ralvario.Infrastructure.Common.DDD;
// ReSharper disable StringLiteralTypo

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 钱箱设备
    /// </summary>
    [TableName("drawerdevice")]
    public class DrawerDevice : AbstractBaseEntity
    {
        /// <summary>
        /// 钱箱编码
        /// </summary>
        [IdField]
        public string DrawerNo { get; set; }

        /// <summary>
        /// 弹钱箱打印机编号
        /// </summary>
        public int ConnectToNo { get; set; }

        /// <summary>
        /// 传输速率
        /// </summary>
        public int Speed { get; set; }

        /// <summary>
        /// 脉冲-插脚1（默认）－CASH_DRAWER_1，插脚2－CASH_DRAWER_2
        /// </summary>
        public PinModelEnum PinModel { set; get; } = PinModelEnum.CASH_DRAWER_1;

        /// <summary>
        /// 下单关闭单据后弹钱箱
        /// </summary>
        public bool CheckStatus { get; set; }

        /// <summary>
        /// 模式
        /// </summary>
        public int DrawerMode { get; set; }

        /// <summary>
        /// 启用
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Stored as 0 or 1. A new DrawerDevice defaults to pin 1 through the property initializer.
        /// </summary>
        public enum PinModelEnum
        {
            CASH_DRAWER_1 = 0,
            CASH_DRAWER_2 = 1
        }
    }
}
