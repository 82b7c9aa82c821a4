namespace Ralvario.Quokka.Online.Service.Dommain.Gateway
{
    /// <summary>
    /// 门店信息
    /// </summary>
    public class GatewayBranchDTO
    {
        /// <summary>
        /// 门店ID
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>
        /// 在线订餐
        /// </summary>
        public bool OnlineOrder { get; set; }
    }
}
