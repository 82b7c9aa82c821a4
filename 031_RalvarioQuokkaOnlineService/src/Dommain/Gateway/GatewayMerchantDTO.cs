using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Dommain.Gateway
{
    /// <summary>
    /// 门店信息
    /// </summary>
    public class GatewayMerchantDTO
    {
        /// <summary>
        /// 品牌Id
        /// </summary>
        public string MerchantId { get; set; }
        /// <summary>
        /// 品牌名称
        /// </summary>
        public string MerchantName { get; set; }
        /// <summary>
        /// miniapp LOGO
        /// </summary>
        public string Logo { get; set; }
        /// <summary>
        /// 门店信息
        /// </summary>
        public IEnumerable<GatewayBranchDTO> Branchs { get; set; }
    }
}
