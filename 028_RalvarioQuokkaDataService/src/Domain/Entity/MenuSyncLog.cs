using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 菜单同步记录，数据来源cloudmenusync,cloudmenuversion
    /// </summary>
    [TableName("MenuSyncLog")]
    public class MenuSyncLog : AbstractBaseEntity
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
        /// 进程标识
        /// </summary>
        public string OperationStep { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// 状态，即菜单同步顺序 CloundMenuUpdate.UpdateStatus
        /// <see cref="CloudMenuUpdateStatus"/>
        /// </summary>
        public int State { get; set; }


        /// <summary>
        /// 任务标识，因为计划可能重新创建
        /// </summary>
        public string ReleatedId { get; set; }
    }
}
