using System;
using Ralvario.Quokka.Payment.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// 查看一次查询tyro交易结果返回的交易对账结果详情
    /// </summary>
    public class TyroReconcilTransactionDTO
    {
        /// <summary>
        /// 交易所属的终端机的busu日期
        /// yyyyMMdd
        /// </summary>
        public string TerminalBusinessDay { get; set; }
        /// <summary>
        /// 终端机器id
        /// </summary>
        public int TerminalID { get; set; }
        /// <summary>
        /// 该笔交易的交易金额
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>

        public string CardType { get; set; }
        /// <summary>
        /// Tyro支付结果的交易ID
        /// </summary>
        public string MerchantReference { get; set; }
        /// <summary>
        /// 用于处理消息传输201910291031
        /// </summary>
        public string LocalDateTime { get; set; }
        /// <summary>
        /// 交易类型
        /// </summary>
        public string TransType { get; set; }
        /// <summary>
        /// 交易ID
        /// </summary>
        public string TyroReference { get; set; }
        /// <summary>
        /// 对账反馈描述
        /// </summary>
        public string ReconcilResultDesc { get; set; }
        /// <summary>
        /// 对账反馈描述
        /// </summary>
        public string ReconcilNote { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>

        public DateTime UpdateAt { get; set; }
    }
}
