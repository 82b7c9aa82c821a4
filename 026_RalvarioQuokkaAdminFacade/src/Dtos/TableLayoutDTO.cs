namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 餐桌布局--单一餐桌信息 服务端专用
    /// </summary>
    public class TableLayoutDTO : TableSetDTO
    {
        /// <summary>
        /// 显示颜色 界面显示专用
        /// </summary>
        public string DisplayBackColor { get; set; }

    }


}
