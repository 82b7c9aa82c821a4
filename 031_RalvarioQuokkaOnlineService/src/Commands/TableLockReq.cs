namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// 锁通知
    /// </summary>
    public class TableLockReq
    {
        /// <summary>
        /// 台号
        /// </summary>
        public string tableNo { get; set; }
        /// <summary>
        /// 锁定台号的siteName
        /// </summary>
        public string ralvarioToTableLockName { get; set; }
        /// <summary>
        /// 台号本地时间
        /// </summary>
        public string tableLocalTime { get; set; }
        /// <summary>
        /// 操作者
        /// </summary>
        public string operateBy { get; set; }
    }
}
