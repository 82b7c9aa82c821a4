using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 信件
    /// </summary>
    [TableName("messi")]
    public class Messi : AbstractBuzIdEntity
    {
        /// <summary>
        /// 类型
        /// </summary>
        public MessiTypeEnum MessiType { get; set; }

        /// <summary>
        /// 台号
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 已读
        /// </summary>
        public bool ReadFlag { get; set; }

        /// <summary>
        /// 源设备机编号
        /// </summary>
        public string MachineID { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateAt { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateAt { get; set; }

    }
}
