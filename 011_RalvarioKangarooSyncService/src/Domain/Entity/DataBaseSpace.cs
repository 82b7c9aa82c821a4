namespace Ralvario.Kangaroo.Sync.Service.Domain.Entity
{
    /// <summary>
    /// Describes one database log file; FileSize is expressed in gigabytes.
    /// </summary>
    public class DataBaseSpace
    {
        /// <summary> 
        /// 日志文件名 
        ///</summary>
        public string LogFileName { get; set; }

        /// <summary> 
        /// 日志文件路径 
        ///</summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 日志文件大小(G)
        /// </summary>
        public decimal FileSize { get; set; }
    }
}
