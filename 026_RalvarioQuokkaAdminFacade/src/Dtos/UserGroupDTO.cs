using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 用户组详情数据传输对象
    /// </summary>
    public class UserGroupDTO
    {
        /// <summary>
        /// 组名
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 权限集合
        /// </summary>
        public IEnumerable<AccessRightDTO> Rights { get; set; }
    }
}
