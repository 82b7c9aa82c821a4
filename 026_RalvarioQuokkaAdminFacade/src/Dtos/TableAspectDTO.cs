using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// Holds the same layout fields as TableSetDTO but does not inherit from it. New instances
    /// therefore start with zero width and height and PropertyFlag false, not TableSetDTO's
    /// defaults. It has no status or shape index.
    /// </summary>
    public class TableAspectDTO
    {
        #region Properties
        /// <summary>
        /// 桌台号
        /// </summary>
        public string TableNo { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 座位数
        /// </summary>
        public int Seats { get; set; }
        /// <summary>
        /// 物品
        /// </summary>
        public bool PropertyFlag { get; set; }
        /// <summary>
        /// 页码
        /// </summary>
        /// <returns></returns>
        public int PageFlag { get; set; }
        /// <summary>
        /// 显示形状
        /// </summary>
        /// <returns></returns>
        public ButtonShapeEnum ButtonShape { get; set; }
        /// <summary>
        /// 显示宽度
        /// </summary>
        public int ButtonWidth { get; set; }
        /// <summary>
        /// 显示高度
        /// </summary>
        public int ButtonHeight { get; set; }
        /// <summary>
        /// 当前桌位关于X轴的坐标信息
        /// </summary>
        public int ButtonX { get; set; }
        /// <summary>
        /// 当前桌位关于Y轴的坐标信息
        /// </summary>
        public int ButtonY { get; set; }
        #endregion
    }
}
