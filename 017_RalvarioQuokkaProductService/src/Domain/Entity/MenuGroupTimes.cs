using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 菜单分组的有效时段，主键 BuzId。时间按 "HH:mm" 字符串比较，开始晚于结束表示跨午夜
    /// </summary>
    [TableName("MenuGroupTimes")]
    public class MenuGroupTimes : AbstractBuzIdEntity
    {
        /// <summary>
        /// 时段名称
        /// </summary>
        public string TimeName { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// 模式
        /// </summary>
        public int Mode { get; set; }

        /// <summary>
        /// 周期
        /// </summary>
        public string Frequency { get; set; }

        /// <summary>
        /// 菜单分组编码
        /// </summary>
        public string MenuGroupCode { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// 处理方式
        /// </summary>
        public int DealMethod { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 菜单版本
        /// </summary>
        public string MenuVersion { get; set; }
    }
}
