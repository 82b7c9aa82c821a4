using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 指令控制(数据库执行命令)
    /// </summary>
    [TableName("commandcontrol")]
    public class CommandControl : AbstractBuzIdEntity
    {
        /// <summary>
        /// 指令类型 <see cref="CommandTypeEnum"/>
        /// </summary>
        public CommandTypeEnum CommandType { get; set; }

        /// <summary>
        /// 指令
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 状态 <see cref="CommandControlStatusEnum"/>
        /// </summary>
        public CommandControlStatusEnum Status { get; set; }

        /// <summary>
        /// 停止标志
        /// </summary>
        public bool StopFlag { get; set; }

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
