using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 本地设备关联
    /// </summary>
    [TableName("machinelinktablegroup")]
    public class MachineLinkTableGroup : AbstractBaseEntity
    {
        /// <summary>
        /// 设备编号
        /// </summary>
        [ParentIdField]
        public string MachineID { get; set; }

        /// <summary>
        /// 餐台分组
        /// </summary>
        [IdField]
        public int TablePageNo { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperatedAt { get; set; }
    }
}
