/*
 * Point adjustment for one customer with a DateTime time and decimal points. Unlike
 * PosPointsAdjustmentCommand, it uses PascalCase names and has no merchant or branch.
 */
using System;

// POS积分调整
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class PointsAdjustmentCommand
    {
        public DateTime AdjustmentTime { get; set; }
        public string Operator { get; set; }
        public decimal Point { get; set; }
        public string Reason { get; set; }
        public int ActivityType { get; set; }
        public long CustomerId { get; set; }
    }
}
