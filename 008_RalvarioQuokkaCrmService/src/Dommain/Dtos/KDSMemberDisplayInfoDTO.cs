/*
 * Member fields for display, with code, name, grade code, two grade names and a background color.
 * All three ids are nullable longs, so any of them may be absent.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class KDSMemberDisplayInfoDTO
    {
        public long? MemberId { get; set; }
        public string MemberCode { get; set; }
        public string MemberName { get; set; }
        public string GradeCode { get; set; }
        public string GradeName1 { get; set; }
        public string GradeName2 { get; set; }
        public string BgColor { get; set; }
        public long? CustomerId { get; set; }
        public long? GuestsId { get; set; }
    }
}
