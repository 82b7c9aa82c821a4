using System;

namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// 账户迁移请求
    /// </summary>
    public class AccountMigrationReq
    {
        /// <summary>
        /// 会员Id
        /// </summary>
        public long CustomerId { get; set; }
        
        /// <summary>
        /// 关联会员Id
        /// </summary>
        public string RelatedMemberId { get; set; }
        
        /// <summary>
        /// 电子钱余额
        /// </summary>
        public int FundBalance { get; set; }
        
        /// <summary>
        /// 电子券余额
        /// </summary>
        public int PointBalance { get; set; }
        
        /// <summary>
        /// 迁移时间
        /// </summary>
        public DateTime MigrateTime { get; set; }
        
        /// <summary>
        /// 操作人
        /// </summary>
        public string OperateBy { get; set; }
    }
}
