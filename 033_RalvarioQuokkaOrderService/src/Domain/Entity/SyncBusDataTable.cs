using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    /// <summary>
    /// 需要同步更新的业务数据协同表（Approve）
    /// </summary>
    [TableName("syncbusdatatable")]
    public class SyncBusDataTable: AbstractBuzIdEntity
    {
        /// <summary>
        /// 业务Bus名
        /// </summary>
        public string BusName { set; get; }

        /// <summary>
        /// 业务号
        /// </summary>
        public string BusNo { set; get; }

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
