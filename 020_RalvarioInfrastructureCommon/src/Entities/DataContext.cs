namespace Ralvario.Infrastructure.Common.Entities
{
    /// <summary>
    /// 数据上下文环境
    /// </summary>
    public class DataContext
    {
        /// <summary>
        /// 商户号
        /// </summary>
        public string MerchantId { get; set; }

        /// <summary>
        /// 机构号
        /// </summary>
        public string BranchId { get; set; }
    }
}
