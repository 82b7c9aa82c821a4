/*
 * Carries a customer ID with an optional active flag and notes for a member update.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class CrmMemberUpdateReq
    {
        public long CustomerId { get; set; }
        /// <summary>
        /// IsActive is nullable, so a request can leave the active status unset.
        /// </summary>
        public bool? IsActive { get; set; }
        public string Notes { get; set; }
    }
}
