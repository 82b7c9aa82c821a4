namespace Ralvario.Quokka.Facade.Dtos.GiftCard
{
    /// <summary>
    /// 使用范围
    /// </summary>
    public class ScopeBranchPosDTO
    {
        /// <summary>
        /// MerchantId and BranchId together name one branch where the card is accepted.
        /// </summary>
        public string MerchantId { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public string BranchId { get; set; }
    }
}
