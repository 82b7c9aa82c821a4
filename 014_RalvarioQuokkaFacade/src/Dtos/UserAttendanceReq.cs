using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using Ralvario.Quokka.Employee.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Clock-in and clock-out request carrying staff credentials. ClockTime is optional, and when
    /// it is left out it stays DateTime.MinValue, which callers must tell apart from a real time.
    /// </summary>
    public class UserAttendanceReq
    {
        /// <summary>
        /// 员工登录名
        /// </summary>
        /// <example>test</example>
        [Required]
        public string StaffName { get; set; }
        
        /// <summary>
        /// 密码
        /// </summary>
        /// <example>1234</example>
        [Required]
        public string Password { get; set; }
        
        /// <summary>
        /// 考勤类型：1-上班打卡 2-下班打卡 3-交接班
        /// </summary>
        /// <example>1</example>
        [Required]
        public AttendanceDetailTypeEnum AttendanceDetailType { get; set; }
        /// <summary>
        /// 打卡时间（非必传字段）印尼pos使用 2025-10-09 15:54:52
        /// </summary>
        public DateTime ClockTime { get; set; } 
    }
}
