using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 人员管理--人员更新 服务端专用
    /// 后续废弃，暂时使用
    /// </summary>
    public class UserAccessBriefDTO
    {
        /// <summary>
        /// 名字连起来栏位--Lastname(Firstname) 作废
        /// </summary>
        [Required]
        public string StaffName { get; set; }

        /// <summary>
        /// 名 PDF打印后需要使用
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// 姓 PDF打印后需要使用
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// 是否为独立权限
        /// </summary>
        public bool Supervisor { get; set; }

        /// <summary>
        /// 该账户状态是否为启用状态
        /// </summary>
        public bool AccountEnabled { get; set; }

        /// <summary>
        /// 员工代码
        /// </summary>
        public string StaffCode { get; set; }
    }
}
