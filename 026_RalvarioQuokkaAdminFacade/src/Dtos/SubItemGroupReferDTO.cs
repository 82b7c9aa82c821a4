namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 设置菜单设置时，弹出子菜单组列表专用
    /// </summary>
    public class SubItemGroupReferDTO
    {
        /// <summary>
        /// 存储代码到数据库的主键，不可重复
        /// </summary>
        public string SubGroupCode { get; set; }

        /// <summary>
        /// 当前语言的多名称
        /// </summary>
        public string CultureSubGroupName { get; set; }
    }
}
