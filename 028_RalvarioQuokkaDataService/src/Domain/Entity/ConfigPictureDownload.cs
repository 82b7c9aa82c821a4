using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 配置图片下载
    /// </summary>
    [TableName("ConfigPictureDownload")]
    public class ConfigPictureDownload : AbstractBaseEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [IdField]
        public long PId { set; get; }

        /// <summary>
        /// 图片关联关系内的唯一标识
        /// 比如： [ImageBuzType=ImageBuzType.PayGateway,RelatedPictureId = Payment.Code]
        ///     ImageBuzType=ImageBuzType.AdImage,RelatedPictureId = AdId
        ///     ImageBuzType=ImageBuzType.MenuItem,RelatedPictureId = MenuItemCode
        /// </summary>
        public string RelatedPictureId { get; set; }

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
        /// 图片类型 <see cref="ImageBuzType"/>
        /// </summary>
        public ImageBuzType PictureType { get; set; }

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
    }
}
