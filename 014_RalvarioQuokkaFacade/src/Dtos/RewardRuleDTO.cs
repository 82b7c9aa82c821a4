/*
 * Holds a grade code with decimal income and reward point values.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class RewardRuleDTO
    {
        public string GradeCode { get; set; }

        public decimal IncomeAmount { get; set; }

        public decimal RewardPoint { get; set; }
    }
}
