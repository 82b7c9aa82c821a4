using System;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// Version summary for a cloud menu. Unlike CloudMenuContainer it has camel-case members and no
    /// record lists.
    /// </summary>
    public class CloudMenuVerionResp
    {
        /// <summary>
        /// 菜单ID
        /// </summary>
        public long menuId { get; set; }
        /// <summary>
        /// 菜谱版本
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 菜单名称
        /// </summary>   
        public string menuDisplayName { get; set; }
        /// <summary>
        /// 菜单描述
        /// </summary>
        public string menuDescription { get; set; }

        /// <summary>
        /// 生效时间
        /// </summary>
        public DateTime effectiveTime { get; set; }

        /// <summary>
        /// 版本名称
        /// </summary>
        public string versionName { get; set; }

        /// <summary>
        /// Whether this cloud menu may be edited.
        /// </summary>
        public bool canModifyCloudMenu { get; set; }
    }
}
