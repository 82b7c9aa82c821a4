using System;

namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// 账户迁移取消请求
    /// </summary>
    public class AccountMigrationCancelReq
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
        /// 撤销时间
        /// </summary>
        public DateTime CancelTime { get; set; }
        
        /// <summary>
        /// 操作人
        /// </summary>
        public string OperateBy { get; set; }
    }
}
