/*
 * Entity for the ConfigSyncLog table keyed by ConfigType, so each config type has at most one row,
 * holding two long update markers.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

// ReSharper disable StringLiteralTypo

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{

    [TableName("ConfigSyncLog")]
    public class ConfigSyncLog : AbstractBaseEntity
    {
        [IdField]
        public ConfigTypeEnum ConfigType { get; set; }
        
        /// <summary>
        /// 最后一次更新时间
        /// </summary>
        public long LastUpdatedAt { get; set; }

        /// <summary>
        /// Local counterpart of LastUpdatedAt; it is stored as a long, like LastUpdatedAt.
        /// </summary>
        public long LocalUpdatedAt { get; set; }
    }
}
