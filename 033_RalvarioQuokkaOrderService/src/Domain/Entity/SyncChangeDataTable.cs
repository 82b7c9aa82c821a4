using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    /// <summary>
    /// 需要同步更新的业务数据表（band，menu，menugroup）
    /// </summary>
    [TableName("syncchangedatatable")]
    public class SyncChangeDataTable: AbstractBuzIdEntity
    {
        /// <summary>
        /// 扩展Json
        /// </summary>
        public string ExtensionJson { set; get; }

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { set; get; }

        /// <summary>
        /// 表业务号
        /// </summary>
        public string TableBusNo { set; get; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public int BusType { set; get; }

        /// <summary>
        /// 消息处理状态
        /// </summary>
        public int Status { set; get; }

        /// <summary>
        /// 操作类型
        /// </summary>
        public string OptionType { set; get; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateAt { set; get; }
    }
}
