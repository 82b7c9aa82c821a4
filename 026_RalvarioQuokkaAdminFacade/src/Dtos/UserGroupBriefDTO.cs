namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 用户组详情数据传输对象
    /// </summary>
    public class UserGroupBriefDTO
    {
        /// <summary>
        /// 组名
        /// </summary>
        public string GroupName { get; set; }
    }
}
