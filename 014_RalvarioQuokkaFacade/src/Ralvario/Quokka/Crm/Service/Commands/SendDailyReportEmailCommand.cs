using System;
using System.ComponentModel.DataAnnotations;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Crm.Service.Commands
{
    /// <summary>
    /// Input for the daily sales report e-mail. Email and MachineID are required; the rest are
    /// optional filters.
    /// </summary>
    public class SendDailyReportEmailCommand
    {
        /// <summary>
        ///  Email 
        /// </summary>
        [Required]
        public string Email { get; set; }
        /// <summary>
        ///  允许发送零点订单
        /// </summary> 
        public bool IncludePriceZeroItem { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        ///  结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        ///  机器Id
        /// </summary>
        public string? MachineIDs { get; set; }
        /// <summary>
        ///  订单类型
        /// </summary>
        public OrderTypeEnum OrderType { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string? OpName { get; set; }
        /// <summary>
        ///  机器Id
        /// </summary>
        [Required]
        public string MachineID { get; set; }
    }
}
