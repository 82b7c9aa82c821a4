using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// Credentials plus the permission that must be checked.
    /// </summary>
    public class UserPassReq
    {
        /// <summary>
        /// 用户名
        /// </summary>
        [Required]
        public string UserName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        [Required]
        public string Password { get; set; }
        /// <summary>
        /// 需要权限
        /// </summary>
        public string Permission { get; set; }
    }
}
