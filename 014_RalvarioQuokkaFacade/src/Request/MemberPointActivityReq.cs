/*
 * Records a points movement for a customer: related business ID, activity type, a point amount
 * that may be fractional, the time and the operator.
 */
using System;

namespace Ralvario.Quokka.Facade.Request
{
    public class MemberPointActivityReq
    {
        public long CustomerId { get; set; }
        public string RelateBusinessId { get; set; }
        public int ActivityType { get; set; }
        public decimal Point { get; set; }
        public DateTime ActivityTime { get; set; }
        public string OperateBy { get; set; }
    }
}
