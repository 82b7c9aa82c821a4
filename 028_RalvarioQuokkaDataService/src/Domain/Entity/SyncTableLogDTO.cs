using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// One change record per row change on a table, with the key name and key value of the changed
    /// row.
    /// </summary>
    public class SyncTableLogDTO
    {
        /// <summary>
        /// 编码
        /// </summary>
        [IdField]
        public long Id { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 主键名
        /// </summary>
        public string KeyName { get; set; }

        /// <summary>
        /// 触发器名
        /// </summary>
        public string TriggerName { get; set; }


        /// <summary>
        /// 同步标记
        /// </summary>
        public int SyncStatus { get; set; }


        /// <summary>
        /// 操作类型
        /// </summary>
        public string OperateType { get; set; }

        /// <summary>
        /// 表的主键值
        /// </summary>
        public string TableKeyInfo { get; set; }

        /// <summary>
        /// 日志时间
        /// </summary>
        public DateTime OperateAt { get; set; }

        /// <summary>
        /// 是否为初始化标志
        /// </summary>
        public int IsInitialData { get; set; }
    }
}
