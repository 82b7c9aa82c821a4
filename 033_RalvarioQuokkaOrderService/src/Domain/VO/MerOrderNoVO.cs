namespace Ralvario.Quokka.Order.Service.Domain.VO
{
    /// <summary>
    /// A bill number with the merchant and branch it belongs to, mapped from OrderHead.
    /// </summary>
    public class MerOrderNoVO
    {
        public string MerchantId { get; set; }

        public string BranchId { get; set; }

        public string OrderNo { get; set; }
    }
}
