namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 餐桌布局--单一餐桌布局信息 服务端专用
    /// </summary>
    public class TableLayoutPositionDTO
    {
        #region Properties

        /// <summary>
        /// 餐桌号
        /// </summary>
        public string TableNo { get; set; }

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
