using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// 菜单组时间
    /// </summary>
    public class MenuGroupTimeSampleDTO
    {
        /// <summary>
        /// 时间段名
        /// </summary>
        public string TimeName { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime { get; set; }
    }
}
