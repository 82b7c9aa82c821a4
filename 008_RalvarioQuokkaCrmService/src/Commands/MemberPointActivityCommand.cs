/*
 * One point activity for a branch, with a decimal point value, an activity type code, a related
 * business id and a long time.
 */
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class MemberPointActivityCommand
    {
        public string branchId { get; set; }
        public string relateBusinessId { get; set; }
        public int activityType { get; set; }
        public decimal point { get; set; }
        public long activityTime { get; set; }
        public string operateBy { get; set; }
    }
}
