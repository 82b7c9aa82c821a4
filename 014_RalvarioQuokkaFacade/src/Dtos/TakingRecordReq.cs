using System;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// One count submission: who counted, on which machine, the covered time window and the counted
    /// lines. An omitted StartTime or EndTime arrives as DateTime.MinValue.
    /// </summary>
    public class TakingRecordReq
    {
        /// <summary>
        /// 员工code
        /// </summary>
        public string StaffName { get; set; }
        /// <summary>
        /// 机器编码
        /// </summary>
        public string MachineID { get; set; }

        /// <summary>
        /// 数据开始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 数据结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 清点记录
        /// </summary>
        public List<TakingDetail> Details { get; set; }
    }
}
