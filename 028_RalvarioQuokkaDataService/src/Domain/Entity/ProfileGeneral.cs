/*
 * Exposes payment-device and till settings copied from a Profile by Map, plus five properties
 * pinned to constant values. Map sets only the real properties, and the pinned ones discard any
 * assignment, so they read the same on every instance.
 */
using System;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.DDD;


namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 3.4 常规参数 可以为管理员单独配置
    /// </summary>
    public class ProfileGeneral
    {
        public EFTPOSTypeEnum LinkEFTPOSType { get; set; }
        public EFTPOSTypeEnum LinkEFTPOSType2 { get; set; }
        public QRCodePayTypeEnum QRCodePayType { get; set; }
        //现金支付打开钱箱
        public bool OnlyOpenDrawerForCashPayment { get; set; }
        //手工输入桌号
        public bool ManuallyEnterTableNumber { get; set; }

        /// <summary>
        /// After x.CheckTableStatus = true the getter still returns false, though Profile starts
        /// that flag true. Likewise EnablePagerFunction reads true and EnableEatInTakeAwayFunction
        /// false here, the opposite of Profile's defaults.
        /// </summary>
        [Obsolete("固定值")]
        public bool CheckTableStatus { get { return false; } set { } }
        [Obsolete("固定值")]
        public bool ForceCashDeclaration { get { return false; } set { } }
        [Obsolete("固定值")]
        public int MinimumChargeKind { get { return 0; } set { } }
        [Obsolete("固定值")]
        public bool EnableEatInTakeAwayFunction { get { return false; } set { } }
        [Obsolete("固定值")]
        public bool EnablePagerFunction { get { return true; } set { } }

        public static ProfileGeneral Map(Profile entity)
        {
            return new ProfileGeneral()
            {
                LinkEFTPOSType = entity.LinkEFTPOSType,
                QRCodePayType = entity.QRCodePayType,
                OnlyOpenDrawerForCashPayment = entity.OnlyOpenDrawerForCashPayment,
                ManuallyEnterTableNumber = entity.ManuallyEnterTableNumber,
                LinkEFTPOSType2 = entity.LinkEFTPOSType2
            };
        }
    }
}
