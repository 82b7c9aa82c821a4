/*
 * Search input made of a branch id, a search key and a type string.
 */
namespace Ralvario.Quokka.Crm.Service
{
    public class MemberSearchQuery
    {
        public string branchId { get; set; }
        public string searchKey { get; set; }
        public string type { get; set; }
    }
}
