namespace Ralvario.Quokka.DataModel.DataSync
{
    using System;
    using Ralvario.Infrastructure.Common.DDD;
    /// <summary>
    ///  同步表数据
    /// </summary>
    public class TrackingSyncDTO
    {
        /// <summary>
        /// 业务Id
        /// </summary>
        public long BuzId { get; set; }

        /// <summary>
        /// 实体类对应的表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 实体类对应的表主键
        /// </summary>
        public string TableId { get; set; }

        /// <summary>
        /// 实体类 基表Id
        /// </summary>
        public string TableParentId { get; set; }

        /// <summary>
        /// 数据的Id
        /// </summary>
        public string DataId { get; set; }

        /// <summary>
        /// 数据的父Id
        /// </summary>
        public string DataParentId { get; set; }

        /// <summary>
        /// 操作类型
        /// </summary>
        public DataOperateType OperateType { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperateAt { get; set; }

        /// <summary>
        /// 操作记录的实体数据
        /// </summary>
        public string RowsData { get; set; }
    }


    /// <summary>
    /// 同步数据Id
    /// </summary>
    public class TrackingSyncIdDTO
    {
        /// <summary>
        /// 业务Id
        /// </summary>
        public string BuzId { get; set; }
    }
}
