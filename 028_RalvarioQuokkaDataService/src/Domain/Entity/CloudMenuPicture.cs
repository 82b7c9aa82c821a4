using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 云菜单图片下载
    /// </summary>
    [TableName("CloudMenuPicture")]
    public class CloudMenuPicture: AbstractBaseEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [IdField]
        public long PId { set; get; }

        /// <summary>
        /// 菜单版本号
        /// </summary>
        public string MenuVersion { get; set; }

        /// <summary>
        /// 商品版本号
        /// </summary>
        public long ItemVersion { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 云地址
        /// </summary>
        public string CloudAddr { get; set; }

        /// <summary>
        /// 菜单文件地址
        /// </summary>
        public string LocalAddr { get; set; }

        /// <summary>
        /// 下载图片的状态
        /// </summary>
        public CloudFileDownloadStatus DownloadStatus { get; set; }

        /// <summary>
        /// 重试次数
        /// </summary>
        public int RetryTimes { get; set; }

        /// <summary>
        /// 下载时间
        /// </summary>
        public DateTime? DownloadAt { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// 本条记录已同步到 item 表
        /// </summary>
        public DateTime? SyncItemAddrAt { get; set; }


    }
}
