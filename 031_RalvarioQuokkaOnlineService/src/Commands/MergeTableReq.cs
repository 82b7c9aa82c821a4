namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// 合台 - 传付
    /// </summary>
    public class MergeTableReq
    {
        /// <summary>
        /// 组台序列号，格式雪花号 循环使用
        /// </summary>
        public string teamNo { get; set; }
        /// <summary>
        /// 组台的台号集合，连接符;
        /// </summary>
        public string tableNos { get; set; }
        /// <summary>
        /// 组台时间，格式：yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string teamLocalTime { get; set; }
        /// <summary>
        /// 操作者
        /// </summary>
        public string operateBy { get; set; }
    }
}
