using System;

namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// An online table booking. StartTime and EndTime are strings and OrderDate holds the date.
    /// </summary>
    public class TablePlace
    {
        /// <summary>
        /// 门店ID
        /// </summary>
        public string MerchantId { get; set; }

        /// <summary>
        /// 分店ID
        /// </summary>
        public string BranchId { get; set; }


        /// <summary>
        /// 线上订单编号
        /// </summary>
        public string OnlineOrderNo { get; set; }

        /// <summary>
        /// 客户名
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// 客户手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 预约日期
        /// </summary>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// 桌台号
        /// </summary>
        public string TableNo { get; set; }


        /// <summary>
        /// 预约人数
        /// </summary>
        public int People { get; set; }

        /// <summary>
        /// 客户ID
        /// </summary>
        public int CustomerId { get; set; }

        /// <summary>
        /// 客户留言
        /// </summary>
        public string Notes { get; set; }
    };


}
