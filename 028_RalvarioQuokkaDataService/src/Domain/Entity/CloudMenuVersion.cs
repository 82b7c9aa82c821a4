using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 云菜单版本
    /// </summary>
    [TableName("CloudMenuVersion")]
    public class CloudMenuVersion : AbstractBaseEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [IdField]
        public long PId { set; get; }

        /// <summary>
        /// 菜单编号
        /// </summary>
        public long MenuId { get; set; }

        /// <summary>
        /// 菜单版本号
        /// </summary>
        public string MenuVersion { get; set; }

        /// <summary>
        /// 菜单显示名称
        /// </summary>
        public string MenuDisplayName { get; set; }

        /// <summary>
        /// 菜单描述
        /// </summary>
        public string MenuDescription { get; set; }

        /// <summary>
        /// 生效时间
        /// </summary>
        public DateTime EffectiveTime { get; set; }

        /// <summary>
        /// 设备确认同步完成时间
        /// </summary>
        public DateTime? ConfirmFinishAt { get; set; }

        /// <summary>
        /// 图片下载完成时间
        /// </summary>
        public DateTime? PicDownloadAt { get; set; }

        /// <summary>
        /// 更新状态 <see cref="CloudMenuUpdateStatus"/>
        /// </summary>
        public CloudMenuUpdateStatus UpdateStaus { get; set; }

        /// <summary>
        /// 失败次数
        /// </summary>
        public int FailedCount { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// 版本名称
        /// </summary>
        public string VersionName { get; set; }


        /// <summary>
        /// 终端已通知本菜单版本生效
        /// </summary>
        public bool NotifyStatus { get; set; }
    }
}
