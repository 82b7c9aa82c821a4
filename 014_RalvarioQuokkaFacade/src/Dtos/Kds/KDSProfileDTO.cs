namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 厨房屏配置：提醒时间、默认屏幕编号、JobList 是否打印份数
    /// </summary>
    public class KDSProfileDTO
    {
        /// <summary>
        /// 厨房屏提醒时间（分钟）
        /// </summary>
        public int KitchenScreenReminderTime { get; set; }

        /// <summary>
        /// 机器默认的厨房屏编号
        /// </summary>
        public int ScreenId { get; set; }

        public bool PrintCopiesQtyOnJobList { get; set; }
    }
}
