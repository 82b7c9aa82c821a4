/*
 * Merchant and branch pair used in PosGiftCardInfoDTO.ScopeBranchList.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class ScopeBranchDTO
    {
        public string MerchantId { get; set; }
        public string BranchId { get; set; }
    }
}
