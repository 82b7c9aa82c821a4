using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 用户组详情数据传输对象
    /// </summary>
    public class UserGroupReq
    {
        /// <summary>
        /// 组名
        /// </summary>
        [Required]
        public string GroupName { get; set; }

        /// <summary>
        /// 权限集合
        /// </summary>
        [Required]
        public IEnumerable<AccessRightReq> Rights { get; set; }
    }
}
