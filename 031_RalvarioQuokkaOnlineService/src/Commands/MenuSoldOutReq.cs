namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// 菜品售罄
    /// </summary>
    public class MenuSoldOutReq
    {

        /// <summary>
        /// 菜品ID
        /// </summary>
        public string productCode { get; set; }

        /// <summary>
        /// 售罄标记
        /// 菜品售罄操作将写入Available为false7|系统计算库存<=0时将写入Available为false|库存>0时保持为True
        /// </summary>
        public bool soldOut { get; set; }

        /// <summary>
        /// 售罄状态更新时间，格式：yyyy-MM-dd HH:mm:ss
        /// 用于比较库存同步时间
        /// </summary>
        public string soldOutUpdateTime { get; set; }

        /// <summary>
        /// 操作者
        /// </summary>
        public string operateBy { get; set; }
    }
}
