/*
 * Search input made of a branch id and a member code.
 */
namespace Ralvario.Quokka.Crm.Service
{
    public class MemberScanSearchQuery
    {
        public string branchId { get; set; }
        public string memberCode { get; set; }
    }
}
