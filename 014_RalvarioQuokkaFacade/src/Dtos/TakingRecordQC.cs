using System;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Filter for takings records; every field is optional and the property names are the SQL
    /// parameter names.
    /// </summary>
    public class TakingRecordQC
    {
        /// <summary>
        /// Records that ended at or after this time.
        /// </summary>
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// Records that ended at or before this time.
        /// </summary>
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// 员工code
        /// </summary>
        public string StaffName { get; set; }

        /// <summary>
        /// 机器编码
        /// </summary>
        public string MachineID { get; set; }
    }
}
