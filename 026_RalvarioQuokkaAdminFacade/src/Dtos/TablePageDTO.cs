using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 餐桌布局--餐桌页面 更新时服务端专用
    /// </summary>
    public class TablePageDTO
    {
        /// <summary>
        /// 页码
        /// </summary>
        [Required]
        public int PageNo { get; set; }

        /// <summary>
        /// 页名称--基础语言
        /// </summary>
        [Required]
        [MaxLength(20)]
        public string Description { get; set; }

        /// <summary>
        /// 页名称--当前语言
        /// </summary>
        public string CultureDescription { get; set; }
    }
}
