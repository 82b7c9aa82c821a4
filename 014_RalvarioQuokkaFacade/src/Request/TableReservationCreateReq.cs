using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// Creates a table reservation. BookingDate and ExpireTime are long values, not DateTime.
    /// </summary>
    public class TableReservationCreateReq
    {
        
        /// <summary>
        /// 预约类型
        /// </summary>
        public int Kind { get; set; }

        /// <summary>
        /// 客人姓名
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// 客人电话号码
        /// </summary>
        public string Telephone { get; set; }

        /// <summary>
        /// 桌号
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        /// 预约人数
        /// </summary>
        public int Persons { get; set; }

        /// <summary>
        /// 定金
        /// </summary>
        public decimal Deposit { get; set; }

        /// <summary>
        /// 预约时间
        /// </summary>
        public long BookingDate { get; set; }

        /// <summary>
        /// 预约到期时间
        /// </summary>
        public long ExpireTime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// 是否已经到店
        /// </summary>
        public int Arrived { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string OpName { get; set; }

        /// <summary>
        /// 第三方渠道ID
        /// </summary>
        public string ThirdBusId { get; set; }

        /// <summary>
        /// 会员id
        /// </summary>
        public string MemberId { get; set; }
    };

    
}
