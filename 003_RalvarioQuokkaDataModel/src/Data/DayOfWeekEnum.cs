namespace Ralvario.Quokka.DataModel.Data
{
    /// <summary>
    /// 周几枚举
    /// </summary>
    public enum DayOfWeekEnum
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
        /// 周一
        /// </summary>
        Monday = 1,
        /// <summary>
        /// 周二
        /// </summary>
        Tuesday = 2,
        /// <summary>
        /// 周三
        /// </summary>
        Wednesday = 3,
        /// <summary>
        /// 周四
        /// </summary>
        Thursday = 4,
        /// <summary>
        /// 周五
        /// </summary>
        Friday = 5,
        /// <summary>
        /// 周六
        /// </summary>
        Saturday = 6,
        /// <summary>
        /// 周日
        /// </summary>
        Sunday = 7
    }
}
