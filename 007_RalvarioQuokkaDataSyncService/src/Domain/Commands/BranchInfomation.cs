/*
 * Holds a merchant identifier paired with a branch identifier.
 */
namespace Ralvario.Quokka.DataSync.Service.Domain.Commands
{
    public class BranchInfomation
    {
        public string MerchantId { get; set; }

        public string BranchId { get; set; }
    }
}
