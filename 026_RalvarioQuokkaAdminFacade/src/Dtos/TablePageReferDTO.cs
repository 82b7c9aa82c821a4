namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 设置餐桌信息时，弹出餐桌页面列表专用
    /// </summary>
    public class TablePageReferDTO
    {
        /// <summary>
        /// 页码
        /// </summary>
        public int PageNo { get; set; }

        /// <summary>
        /// 页名称--当前语言
        /// </summary>
        public string CultureDescription { get; set; }
    }
}
