namespace Ralvario.Quokka.DataModel.DataSync
{
    /// <summary>
    /// 同步通知命令外壳
    /// </summary>
    public class CommandControlDTO
    {
        /// <summary>
        /// 业务Id
        /// </summary>
        public long BuzId { get; set; }

        /// <summary>
        /// 命令
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }
    }
}
