using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class TableBookingDTO
    {
        /// <summary>
        /// 订座单号
        /// </summary>
        public string reserveNo { get; set; }
        /// <summary>
        /// 客户名称 
        /// </summary>
        public string guest { get; set; }
        /// <summary>
        /// 会员编码
        /// </summary>
        public string memberCode { get; set; }
        /// <summary>
        /// 预约桌号
        /// </summary>
        public List<string> tableCodeList { get;  set; }
        /// <summary>
        /// 预约人数
        /// </summary>
        public int people { get; set; }
        /// <summary>
        /// 预约时间
        /// </summary>
        public long reserveTime { get; set; }

        /// <summary>
        /// 预约日期
        /// </summary>
        public string bookingDate
        {
            // Derived from reserveTime. A zero or negative time gives an empty string. The empty
            // setter lets deserialization accept the field without changing reserveTime.
            get => reserveTime > 0 ? DateUtils.ConvertLongToDateTime(reserveTime).ToString("dd/MM/yyyy") : "";
            set { }
        }

        /// <summary>
        /// 预约时间
        /// </summary>
        public string bookingHour
        {
            // Uses a 24-hour clock, so 6:30 in the evening shows as 18:30. It is empty when
            // reserveTime is not positive.
            get => reserveTime > 0 ? DateUtils.ConvertLongToDateTime(reserveTime).ToString("HH:mm") : "";
            set { }
        }

        /// <summary>
        /// 手机号
        /// </summary>
        public string phone { get; set; }
        /// <summary>
        /// 桌号
        /// </summary>
        public string tableNo { get; set; }
        /// <summary>
        /// 预约金额
        /// </summary>
        public decimal deposit { get; set; }
       
    }
}
