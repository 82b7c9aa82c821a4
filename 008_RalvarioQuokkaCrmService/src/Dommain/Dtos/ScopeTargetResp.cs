/*
 * Target entry in MemberCouponResp.TargetList, holding type, code and name as strings.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class ScopeTargetResp
    {
        public string TargetType { get; set; }
        public string TargetCode { get; set; }
        public string TargetName { get; set; }
    }
}
