/*
 * Holds two report request types. DaiyReportReq gives the time range, machines, order type,
 * operator and whether zero-priced items are included, and DaiyReportPrintReq extends it with an
 * output type and a built-in print flag.
 */
using Ralvario.Quokka.Order.Service.Domain.Enums;
using System;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    public class DaiyReportPrintReq : DaiyReportReq
    {
        /// <summary>
        /// 打印方式
        /// 0 print
        /// 1 email
        /// 2 html
        /// 3 pdf 
        /// </summary>
        public int PrintType { get; set; }
        public bool DeviceBuiltInPrint { get; set; }

    }

    public class DaiyReportReq
    {
        /// <summary>
        /// 报表是否包含价格为0的商品
        /// </summary>
        public bool IncludePriceZeroItem { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        /// <summary>
        /// MachineIDs is a single string kept apart from the required MachineID below.
        /// </summary>
        public string MachineIDs { get; set; }
        public OrderTypeEnum OrderType { get; set; }
        public string OpName { get; set; }

        [Required]
        public string MachineID { get; set; }

    }
}
