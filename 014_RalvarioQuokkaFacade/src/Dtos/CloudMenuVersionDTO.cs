/*
 * Exposes one cloud menu version record and converts stored version entities into it. The list
 * overload applies the single-entity overload to each element in order. The single overload copies
 * the stored fields across and then turns the entity's update status into the three-step State
 * number. NotifyStatus, IsActive and CanUpdate are set by neither mapping, so they stay false
 * until other code fills them.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class CloudMenuVersionDTO
    {
        /// <summary>
        /// 主键
        /// </summary>
        public long PId { get; set; }

        /// <summary>
        /// 菜单编码
        /// </summary>
        public long MenuId { get; set; }

        /// <summary>
        /// 数据版本号
        /// </summary>
        public string MenuVersion { get; set; }

        /// <summary>
        /// 菜单显示名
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
        /// 确认完成时间
        /// </summary>
        public DateTime? ConfirmFinishAt { get; set; }

        /// <summary>
        /// 是否门店通知成功 0 未通知 1 通知中 2通知完成
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// 失败回执次数
        /// </summary>
        public int FailedCount { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// 版本名称
        /// </summary>
        public string VersionName { get; set; }


        /// <summary>
        /// 是否被通知过
        /// </summary>
        public bool NotifyStatus { get; set; }
        /// <summary>
        /// 当前版本是否在更新阶段
        /// </summary>
        public bool IsActive { get; set; }
        /// <summary>
        /// 当前版本是否可以更新
        /// </summary>
        public bool CanUpdate { get; set; }

        /// <summary>
        /// Returns a new list in the same order as the input; an empty input yields an empty list.
        /// </summary>
        public static List<CloudMenuVersionDTO> Map(IEnumerable<CloudMenuVersion> entities)
        {
            List<CloudMenuVersionDTO> arr = new List<CloudMenuVersionDTO>();
            foreach (var en in entities)
            {
               arr.Add(Map(en));
            }
            return arr;
        }

        /// <summary>
        /// Reads the entity's fields directly, so a null entity throws instead of mapping.
        /// </summary>
        public static CloudMenuVersionDTO Map(CloudMenuVersion entity)
        {
            CloudMenuVersionDTO dto = new CloudMenuVersionDTO
            {
                PId = entity.PId,
                MenuId = entity.MenuId,
                MenuVersion = entity.MenuVersion,
                MenuDisplayName = entity.MenuDisplayName,
                MenuDescription = entity.MenuDescription,
                EffectiveTime = entity.EffectiveTime,
                ConfirmFinishAt = entity.ConfirmFinishAt,
                FailedCount = entity.FailedCount,
                CreatedAt = entity.CreatedAt,
                VersionName = entity.VersionName,
            };

            // Folds the entity's update statuses into State. Init gives 0, PrepareComplete and
            // DataFinsh both give 1, and Complete gives 2. Any other value falls back to 0, so an
            // unknown status reads the same as not yet notified.
            switch (entity.UpdateStaus)
            {
                case CloudMenuUpdateStatus.Init:
                    dto.State = 0;
                    break;
                // Two intermediate statuses share 1 because State has only one in-progress value.
                case CloudMenuUpdateStatus.PrepareComplete:
                case CloudMenuUpdateStatus.DataFinsh:
                    dto.State = 1;
                    break;
                case CloudMenuUpdateStatus.Complete:
                    dto.State = 2;
                    break;
                default:
                    dto.State = 0;
                    break;
            }
            return dto;
        }
    }
}
