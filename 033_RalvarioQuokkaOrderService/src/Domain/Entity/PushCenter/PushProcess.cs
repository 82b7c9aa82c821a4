using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using System;
using Ralvario.Quokka.DataSync.Service.Domain.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Entity.PushCenter
{
    /// <summary>
    /// 实体
    /// </summary>
    [TableName("pushprocess")]
    public class PushProcess : OrderHead
    {
        /// <summary>
        /// 推送xero的顾客
        /// </summary>
        public bool XeroCustomerFlag { get; set; }

        /// <summary>
        /// 推送Xero的账单
        /// </summary>
        public bool XeroAccountFlag { get; set; }

        /// <summary>
        /// 推送回来的发票
        /// </summary>
        public bool XeroInvoiceFlag { get; set; }

        /// <summary>
        /// 推送回来的贷记单
        /// </summary>
        public bool XeroCreditNoteFlag { get; set; }

        /// <summary>
        /// xero 顾客的 记录 id
        /// </summary>
        public Int64 XCustomerRecordId { get; set; }

        /// <summary>
        /// xero 账户的 记录 id
        /// </summary>

        public Int64 XAccountRecordId { get; set; }

        /// <summary>
        /// xero 发票的 记录 id
        /// </summary>

        public Int64 XInvoiceRecordId { get; set; }



        /// <summary>
        /// 推送信息记录
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 推送时间
        /// </summary>
        public Int32 PushTime { get; set; }

        /// <summary>
        /// 最近一次推送时间
        /// </summary>
        public DateTime? XiPushDate { get; set; }

        /// <summary>
        /// 推送Xero开关状态  0 :关  1:开
        /// </summary>
        public bool XeroPushFlag { get; set; }

        /// <summary>
        /// 数据推送接口的 推送状态  0:成功  1:错误
        /// </summary>
        public PushStatusEnum PushStatus { get; set; }

        /// <summary>
        /// Holds the receipt IDNos already pushed, so the same payments are not sent twice.
        /// </summary>
        public string PushedRecvAcctIDNos { get; set; }

    }

}
