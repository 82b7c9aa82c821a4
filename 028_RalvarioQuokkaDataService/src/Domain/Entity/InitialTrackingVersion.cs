using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 上传设备数据状态跟踪
    /// </summary>
    [TableName("initialtrackingversion")]
    public class InitialTrackingVersion : AbstractBaseEntity
    {
        /// <summary>
        /// 业务编码
        /// </summary>
        [IdField]
        public long BuzId { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public InitialTrackingStatusEnum Status { get; set; }

        /// <summary>
        /// 最后完成时间
        /// </summary>
        public  DateTime? InitedAt { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdatedAt { get; set; }
    }
}
