using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Entity
{
    /// <summary>
    /// One change captured by a trigger; Id is the identity and SyncStatus moves from 0 to 1 once
    /// uploaded.
    /// </summary>
    [TableName("SyncTableLog")]
    public class SyncTableLog : AbstractBaseEntity
    {
        [IdField]
        public Int64 Id { get; set; }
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
        /// 0为未上传 1为已上传 
        /// </summary>
        public Int32 SyncStatus { get; set; }
        /// <summary>
        /// 操作动词 Delete Insert Update
        /// </summary>
        public string OperateType { get; set; }
        /// <summary>
        /// 表主键内容
        /// </summary>
        public string TableKeyInfo { get; set; }
        /// <summary>
        /// 记录日志时间
        /// </summary>
        public DateTime OperateAt { get; set; }
        /// <summary>
        /// 是否是初始化数据
        /// </summary>
        public Int32 IsInitialData { get; set; }
    }
}
