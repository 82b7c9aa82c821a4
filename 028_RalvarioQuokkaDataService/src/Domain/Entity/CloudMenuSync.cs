using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 云端菜单同步记录
    /// </summary>
    [TableName("CloudMenuSync")]
    public class CloudMenuSync : AbstractBaseEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [IdField]
        public long PId { set; get; }

        /// <summary>
        /// 当前版本版本编码
        /// </summary>
        public string CurrentVersion { get; set; }

        /// <summary>
        /// 当前版本显示名称
        /// </summary>
        public string CurrentVersionName { get; set; }

        /// <summary>
        /// 最新版本编码
        /// </summary>
        public string NextVersion { get; set; }

        /// <summary>
        /// 最新版本名称
        /// </summary>
        public string NextVersionName { get; set; }

        /// <summary>
        /// 最新版本同步进度
        /// </summary>
        public MenuUpdateStep NextVersionStep { get; set; }

        /// <summary>
        /// 最新版本生效时间
        /// </summary>
        public DateTime? NextVersionEffectiveTime { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// Sync state for one menu: the current version, plus the next version as it moves through
        /// its steps until it becomes current. NextVersionStep tracks progress and
        /// NextVersionEffectiveTime stays null until a time is set. The Notify, Confirm and
        /// picture-download timestamps stay null until each event happens.
        /// </summary>
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// 即将生效的菜单配置文件全路径
        /// </summary>
        public string NextVersionFilePath { set; get; }

        /// <summary>
        /// 通知最新版本生效时间
        /// </summary>
        public DateTime? NextVersionNotifyAt { get; set; }

        /// <summary>
        /// 确认当前版本完成了时间
        /// </summary>
        public DateTime? CurrentVersionConfirmAt { get; set; }

        /// <summary>
        /// 当前版本图片下载完成时间
        /// </summary>
        public DateTime? CurrentVerPicDownloadAt { get; set; }

        /// <summary>
        /// 是否可以修改云端菜单
        /// </summary>
        public bool CanModifyCloudMenu { set; get; }



    }
}
