/*
 * Groups the five backup settings that Profile also holds, each marked Obsolete with a message, so
 * any read or write draws a compiler warning; every property starts at its type default.
 */
using System;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 3.16 参数-备份设置 - 已废弃不支持此功能
    /// </summary>
    public class ProfileBackup
    {
        [Obsolete("功能变更配置失效：不支持")]
        public bool AutoBackup { get; set; }
        [Obsolete("功能变更配置失效：不支持")]
        public int BackupTime { get; set; }
        [Obsolete("功能变更配置失效：不支持")]
        public int BackupFrequency { get; set; }
        [Obsolete("功能变更配置失效：不支持")]
        public DateTime BackupOnceTime { get; set; }
        [Obsolete("功能变更配置失效：不支持")]
        public string DefaultBackupPath { get; set; }
    }
}
