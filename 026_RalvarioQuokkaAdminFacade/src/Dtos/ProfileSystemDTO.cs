/*
 * Holds the system-wide profile settings as plain settable properties grouped by region.
 * [Required] and [MaxLength] take effect only where DataAnnotations validation is run on the
 * object, and on the non-nullable DateTime properties [Required] can never fail. Each time-of-day
 * setting is a DateTime paired with a string property ending in Sp. The Sp property shows the time
 * as HH:mm and, when set, replaces only the time while keeping the stored date. Because the Sp
 * setters read their paired DateTime, assigning the DateTime after its Sp property discards the Sp
 * value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 参数设置--系统参数 服务端专用
    /// </summary>
    public class ProfileSystemDTO
    {
        #region Profile Info

        /// <summary>
        /// 公司名称
        /// </summary>
        [Required]
        [MaxLength(40)]
        public string CompanyName { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        [MaxLength(15)]
        public string Telephone { get; set; }

        /// <summary>
        /// 传真
        /// </summary>
        [MaxLength(15)]
        public string Fax { get; set; }

        /// <summary>
        /// 商业注册号
        /// </summary>
        [MaxLength(15)]
        public string ABN { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        [MaxLength(100)]
        public string Address { get; set; }

        /// <summary>
        /// 首字母
        /// </summary>
        [Required]
        [MaxLength(1)]
        public string Initial { get; set; }



        /// <summary>
        /// 日开始时间
        /// </summary>
        [Required]
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// 日开始时间 界面显示专用
        /// </summary>
        public string BeginTimeSp
        {
            // Uses the 24-hour HH:mm format, so the date and seconds are not shown; a time of
            // 17:45:30 reads as "17:45".
            get { return this.BeginTime.ToString("HH:mm"); }
            // Writing back the text the getter returned resets the seconds to zero, because the
            // setter always appends ":00".
            set
            {
                DateTime BeginTimeTryParse;
                // Builds the text from BeginTime's own date plus the given time. For example, with
                // BeginTime at 08:00 on some day and a value of "17:45", the text is that day's
                // date followed by 17:45:00, which parses to the same day at 17:45.
                // DateTime.TryParse uses the current culture and, with no offset in the text,
                // yields Kind Unspecified.
                if (DateTime.TryParse(this.BeginTime.Date.ToString("yyyy-MM-dd ") + value + ":00", out BeginTimeTryParse))
                {
                    // Assigns only on a successful parse. A value such as "25:00" leaves BeginTime
                    // unchanged and raises no error.
                    this.BeginTime = BeginTimeTryParse;
                }
            }
        }

        /// <summary>
        /// 日结束时间
        /// </summary>
        [Required]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 日结束时间 界面显示专用
        /// </summary>
        public string EndTimeSp
        {
            // Shows EndTime with the same HH:mm format as BeginTimeSp, so the two can be compared
            // as text only within one day.
            get { return this.EndTime.ToString("HH:mm"); }
            set
            {
                DateTime EndTimeTryParse;
                // The date comes from EndTime, not BeginTime. Nothing here checks that the end
                // falls after the begin time, so a value earlier than BeginTimeSp is stored as
                // given.
                if (DateTime.TryParse(this.EndTime.Date.ToString("yyyy-MM-dd ") + value + ":00", out EndTimeTryParse))
                {
                    this.EndTime = EndTimeTryParse;
                }
            }
        }

        /// <summary>
        /// 价格是否包含GST(true: 包含)
        /// </summary>
        public bool PriceIncludesGST { get; set; }
        /// <summary>
        /// 缺省的GST(税率,如10%,定义为 10)
        /// </summary>
        public decimal DefaultGSTRate { get; set; }

        #endregion

        #region Charge

        /// <summary>
        /// 自动计算服务费；
        /// </summary>
        public bool AutoSurcharge { get; set; }

        /// <summary>
        /// 服务费(%)，如:5%，定义为 5。
        /// </summary>
        public decimal ServiceChargeRate { get; set; }

        /// <summary>
        /// 服务费的有效开始时间；
        /// </summary>
        public DateTime SurchargeStartTime { get; set; }

        /// <summary>
        /// 服务费的有效开始时间 界面显示专用
        /// </summary>
        public string SurchargeStartTimeSp
        {
            // Follows the same HH:mm pattern as BeginTimeSp but reads SurchargeStartTime, which
            // has no link to AutoSurcharge or ServiceChargeRate in this class.
            get { return this.SurchargeStartTime.ToString("HH:mm"); }
            set
            {
                DateTime SurchargeStartTimeTryParse;
                // Keeps SurchargeStartTime's date. The start and end of the surcharge window each
                // keep their own date, so they can sit on different days even when their HH:mm
                // text looks like one window.
                if (DateTime.TryParse(this.SurchargeStartTime.Date.ToString("yyyy-MM-dd ") + value + ":00", out SurchargeStartTimeTryParse))
                {
                    this.SurchargeStartTime = SurchargeStartTimeTryParse;
                }
            }
        }

        /// <summary>
        /// 服务费的有效结束时间
        /// </summary>
        public DateTime SurchargeEndTime { get; set; }

        /// <summary>
        /// 服务费的有效结束时间 界面显示专用
        /// </summary>
        public string SurchargeEndTimeSp
        {
            get { return this.SurchargeEndTime.ToString("HH:mm"); }
            set
            {
                DateTime SurchargeEndTimeTryParse;
                // If this parse fails, SurchargeEndTime keeps its old value while
                // SurchargeStartTime may already hold a new one, so editing both can change only
                // one end of the window.
                if (DateTime.TryParse(this.SurchargeEndTime.Date.ToString("yyyy-MM-dd ") + value + ":00", out SurchargeEndTimeTryParse))
                {
                    this.SurchargeEndTime = SurchargeEndTimeTryParse;
                }
            }
        }

        /// <summary>
        /// 服务费的内容名称,如: Service Charge
        /// </summary>
        [MaxLength(25)]
        public string SurchargeName { get; set; }

        /// <summary>
        /// 是否启用其他服务费；
        /// 启用后账单上增加相关的费用收取.
        /// </summary>
        public bool OtherCharge { get; set; }

        /// <summary>
        /// 服务费的内容名称,如: Service Charge
        /// </summary>
        [MaxLength(25)]
        public string OtherChargeName { get; set; }

        /// <summary>
        /// 相关服务费(%)，如:5%，定义为 5。
        /// </summary>
        public decimal OtherChargeRate { get; set; }

        /// <summary>
        /// 相关费用的计算方式：0：全部Total总计计算；
        /// 1：Total总计计算，但扣除 TAX；
        /// 2：按照服务费栏位勾选的品项类目计算。
        /// </summary>
        public int CalculateOtherChargeKind { get; set; }

        /// <summary>
        /// Eftpos付款手续费是否包括小费计算。
        /// </summary>
        public bool EFTPOSPaymentSurchargeApplyToTips { get; set; }

        /// <summary>
        /// 就餐桌--收银台优先处理功能开关
        /// </summary>
        public bool DineInPriorityCheckout { get; set; }

        /// <summary>
        /// 缺省的信用卡手续费(%)，如: 5%，定义为 5。
        /// </summary>
        public decimal DefaultCreditCardSurchargeRate { get; set; }

        /// <summary>
        /// Not initialised, so it is null until assigned; no attribute here requires it.
        /// </summary>
        public IEnumerable<ChargeScopeDTO> ChargeScopes { get; set; }

        #endregion

        #region WeekendPriceFunction

        /// <summary>
        /// 周末特价功能开关
        /// </summary>
        public bool EnableWeekendPriceFunction { get; set; }

        /// <summary>
        /// A plain int with no range attribute. Nothing in this class limits it or ties it to
        /// EnableWeekendPriceFunction.
        /// </summary>
        public int WeekendPriceStartDay { get; set; }

        /// <summary>
        /// Independent of WeekendPriceStartDay, so an end value below the start value is kept as
        /// given.
        /// </summary>
        public int WeekendPriceEndDay { get; set; }
        #endregion

        #region HappyHour

        /// <summary>
        /// HappyHour开关
        /// </summary>
        public bool HappyHour { get; set; }
        /// <summary>
        /// The happy hour has seven slots: this unnumbered pair and the pairs numbered 1 to 6. Each
        /// slot is a start and end DateTime with its own Sp property. No code here orders the
        /// slots, checks for overlap or ties them to the HappyHour switch.
        /// </summary>
        public DateTime HappyHourStartTime { get; set; }

        /// <summary>
        /// HappyHourStartTime 界面显示专用
        /// </summary>
        public string HappyHourStartTimeSp
        {
            get { return this.HappyHourStartTime.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                // Parses against HappyHourStartTime's date only, so editing this slot never
                // touches the other slots.
                if (DateTime.TryParse(this.HappyHourStartTime.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourStartTime = TryParse;
                }
            }
        }

        /// <summary>
        /// End of the unnumbered slot; like every other end time here, it is not compared with its
        /// start.
        /// </summary>
        public DateTime HappyHourEndTime { get; set; }
        /// <summary>
        /// HappyHourEndTime 界面显示专用
        /// </summary>
        public string HappyHourEndTimeSp
        {
            get { return this.HappyHourEndTime.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                // On a failed parse, the previous HappyHourEndTime stays in place without any
                // error.
                if (DateTime.TryParse(this.HappyHourEndTime.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourEndTime = TryParse;
                }
            }
        }
        public DateTime HappyHourStartTime1 { get; set; }
        /// <summary>
        /// HappyHourStartTime1 界面显示专用
        /// </summary>
        public string HappyHourStartTime1Sp
        {
            get { return this.HappyHourStartTime1.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                // For example, with HappyHourStartTime1 at 00:00 on some day and a value of
                // "16:30", the parsed result is that same day at 16:30:00.
                if (DateTime.TryParse(this.HappyHourStartTime1.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourStartTime1 = TryParse;
                }
            }
        }

        public DateTime HappyHourEndTime1 { get; set; }

        /// <summary>
        /// HappyHourEndTime1 界面显示专用
        /// </summary>
        public string HappyHourEndTime1Sp
        {
            get { return this.HappyHourEndTime1.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                // Uses HappyHourEndTime1's date, which can differ from HappyHourStartTime1's date
                // because each property keeps the date it was last assigned.
                if (DateTime.TryParse(this.HappyHourEndTime1.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourEndTime1 = TryParse;
                }
            }
        }

        public DateTime HappyHourStartTime2 { get; set; }
        /// <summary>
        /// HappyHourStartTime2 界面显示专用
        /// </summary>
        public string HappyHourStartTime2Sp
        {
            get { return this.HappyHourStartTime2.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                // Slot 2 has the same edge cases as slot 1: it keeps its own date, and a value
                // that fails to parse changes nothing.
                if (DateTime.TryParse(this.HappyHourStartTime2.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourStartTime2 = TryParse;
                }
            }
        }

        public DateTime HappyHourEndTime2 { get; set; }
        /// <summary>
        /// HappyHourEndTime2 界面显示专用
        /// </summary>
        public string HappyHourEndTime2Sp
        {
            get { return this.HappyHourEndTime2.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                if (DateTime.TryParse(this.HappyHourEndTime2.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourEndTime2 = TryParse;
                }
            }
        }

        public DateTime HappyHourStartTime3 { get; set; }
        /// <summary>
        /// HappyHourStartTime3 界面显示专用
        /// </summary>
        public string HappyHourStartTime3Sp
        {
            get { return this.HappyHourStartTime3.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                // Slot 3 is parsed in the current culture like the others, so the "yyyy-MM-dd"
                // text must be readable as a date in that culture.
                if (DateTime.TryParse(this.HappyHourStartTime3.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourStartTime3 = TryParse;
                }
            }
        }

        public DateTime HappyHourEndTime3 { get; set; }
        /// <summary>
        /// HappyHourEndTime3 界面显示专用
        /// </summary>
        public string HappyHourEndTime3Sp
        {
            get { return this.HappyHourEndTime3.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                if (DateTime.TryParse(this.HappyHourEndTime3.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourEndTime3 = TryParse;
                }
            }
        }

        public DateTime HappyHourStartTime4 { get; set; }
        /// <summary>
        /// HappyHourStartTime4 界面显示专用
        /// </summary>
        public string HappyHourStartTime4Sp
        {
            get { return this.HappyHourStartTime4.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                // Slot 4 start is rebuilt from its existing date, so reading and writing back
                // "HH:mm" only clears the seconds.
                if (DateTime.TryParse(this.HappyHourStartTime4.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourStartTime4 = TryParse;
                }
            }
        }

        public DateTime HappyHourEndTime4 { get; set; }
        /// <summary>
        /// HappyHourEndTime4 界面显示专用
        /// </summary>
        public string HappyHourEndTime4Sp
        {
            get { return this.HappyHourEndTime4.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                if (DateTime.TryParse(this.HappyHourEndTime4.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourEndTime4 = TryParse;
                }
            }
        }

        public DateTime HappyHourStartTime5 { get; set; }
        /// <summary>
        /// HappyHourStartTime5 界面显示专用
        /// </summary>
        public string HappyHourStartTime5Sp
        {
            get { return this.HappyHourStartTime5.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                // Slot 5 start keeps its own date; setting this text never moves the slot to
                // another day.
                if (DateTime.TryParse(this.HappyHourStartTime5.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourStartTime5 = TryParse;
                }
            }
        }

        public DateTime HappyHourEndTime5 { get; set; }
        /// <summary>
        /// HappyHourEndTime5 界面显示专用
        /// </summary>
        public string HappyHourEndTime5Sp
        {
            get { return this.HappyHourEndTime5.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                if (DateTime.TryParse(this.HappyHourEndTime5.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourEndTime5 = TryParse;
                }
            }
        }
        public DateTime HappyHourStartTime6 { get; set; }
        /// <summary>
        /// HappyHourStartTime6 界面显示专用
        /// </summary>
        public string HappyHourStartTime6Sp
        {
            get { return this.HappyHourStartTime6.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                // Slot 6 is the last numbered slot. Like the others, it accepts any time that
                // parses, with no check against HappyHourEndTime6.
                if (DateTime.TryParse(this.HappyHourStartTime6.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourStartTime6 = TryParse;
                }
            }
        }

        public DateTime HappyHourEndTime6 { get; set; }
        /// <summary>
        /// HappyHourEndTime6 界面显示专用
        /// </summary>
        public string HappyHourEndTime6Sp
        {
            get { return this.HappyHourEndTime6.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                // Writes HappyHourEndTime6 only when the parse succeeds.
                if (DateTime.TryParse(this.HappyHourEndTime6.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.HappyHourEndTime6 = TryParse;
                }
            }
        }

        #endregion

        #region EFTPOS
        /// <summary>
        /// EFTPOS连接方式:0: eftpos接餐厅主机；1: eftpos做为与Handset的分终端；
        /// 2: 通过拔号连接到远程的eftpos处理器；3: Skass个人机系统；
        /// 4: EFT-968系统；5：Webeftpos专线付款系统；6：宝华Webeftpos专线付款系统
        /// 7：Veecom Webeftpos专线付款系统; 8: Macro4 800S;
        /// 9: ericsson IWL 257;
        /// 10: Eftpos Right Tap & Pay;
        /// 11: Zongsheng Debit
        /// </summary>
        public EFTPOSTypeEnum LinkEFTPOSType { get; set; }
        #endregion

        #region CashDiscount

        /// <summary>
        /// 付现金折扣化整到多少分
        /// </summary>
        public int RoundingFlag { get; set; }

        #endregion

        #region MinimumCharge

        /// <summary>
        /// 最低消费计算方式：
        /// 0: 不使用；
        /// 1: 按时间(仅按就餐时间计算)；
        /// 2: 按人头；
        /// 3: 按品项。
        /// </summary>
        public int MinimumChargeKind { get; set; }

        /// <summary>
        /// 所收取费用记录的品项代码
        /// </summary>
        [MaxLength(4)]
        public string MinimumChargeItemCode { get; set; }

        /// <summary>
        /// 对座号记录的进行收费(如按人头收费),则每人的金额
        /// </summary>
        public decimal MinimumChargePerPerson { get; set; }

        #endregion

        #region SecondDisplay
        /// <summary>
        /// 显示品项描述：
        /// 0：不显示；
        /// 1：显示第一语言；
        /// 2：显示第二语言。
        /// </summary>
        public int SecondDisplayDescription { get; set; }

        #endregion

        #region UnifiedPOSConfig
        /// <summary>
        /// 手动输入桌号
        /// </summary>
        public bool ManuallyEnterTableNumber { get; set; }
        /// <summary>
        /// 自动打开钱箱
        /// </summary>
        public bool AutoOpenTill { get; set; }
        /// <summary>
        /// 自动弹出作废理由
        /// </summary>
        public bool AutoPopVoidReason { get; set; }
        /// <summary>
        /// 仅在现金支付时打开钱箱
        /// </summary>
        public bool OnlyOpenDrawerForCashPayment { get; set; }
        /// <summary>
        /// 强制现金声明
        /// </summary>
        public bool ForceCashDeclaration { get; set; }
        /// <summary>
        /// 多语言支持
        /// </summary>
        public bool SupportMultiLanguage { get; set; }
        /// <summary>
        /// 餐厅
        /// </summary>
        public bool EnableDineIn { get; set; }
        /// <summary>
        /// 外卖
        /// </summary>
        public bool EnableTakeAway { get; set; }
        /// <summary>
        /// 快餐
        /// </summary>
        public bool EnableQuickService { get; set; }
        /// <summary>
        /// 快速结账
        /// </summary>
        public bool EnableQuickCheckOut { get; set; }
        /// <summary>
        /// 特殊日
        /// </summary>
        public bool EnableSpecialDay { get; set; }
        /// <summary>
        /// 自助配送
        /// </summary>
        public bool EnableDelivery { get; set; }
        /// <summary>
        /// 自助取货
        /// </summary>
        public bool EnablePickUp { get; set; }
        /// <summary>
        /// 默认订单类型
        /// </summary>
        public bool OrderTypeFirstChoice { get; set; }
        /// <summary>
        /// 折扣比例输入方式
        /// </summary>
        public int DiscountRateEnterMode { get; set; }

        #endregion

        #region Backup

        /// <summary>
        /// 自动备份功能开关
        /// </summary>
        public bool AutoBackup { get; set; }

        /// <summary>
        /// 备份时间点
        /// </summary>
        public int BackupTime { get; set; }

        /// <summary>
        /// 备份频率 0:FixedTimes /1:OnceEveryXDayss /2:Everyday
        /// </summary>
        public int BackupFrequency { get; set; }

        /// <summary>
        /// 日结后备份 时间点
        /// </summary>
        public DateTime BackupOnceTime { get; set; }

        /// <summary>
        /// 日结后备份 时间点 界面显示专用
        /// </summary>
        public string BackupOnceTimeSp
        {
            // Same HH:mm view as the other Sp properties. Reading the text and writing it back
            // drops any seconds in BackupOnceTime.
            get { return this.BackupOnceTime.ToString("HH:mm"); }
            set
            {
                DateTime TryParse;
                // The date part of BackupOnceTime survives every edit through this setter, so only
                // assigning BackupOnceTime itself changes the day. Nothing here ties this value to
                // BackupTime, BackupFrequency or AutoBackup.
                if (DateTime.TryParse(this.BackupOnceTime.Date.ToString("yyyy-MM-dd ") + value + ":00", out TryParse))
                {
                    this.BackupOnceTime = TryParse;
                }
            }
        }

        /// <summary>
        /// 备份指定位置
        /// </summary>
        [MaxLength(255)]
        public string DefaultBackupPath { get; set; }
        #endregion

        /// <summary>
        /// 在销售区域显示税
        /// </summary>
        public bool ShowTaxOnSalesSection { get; set; }

        /// <summary>
        /// An int kept beside the LinkEFTPOSType enum, with no conversion between them in this
        /// class. Setting one leaves the other unchanged, so both must be assigned for them to
        /// agree.
        /// </summary>
        public int LinkEFTPOSTypeValue { get; set; }
    }
}
