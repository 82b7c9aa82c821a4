/*
 * Groups the cash-out, cash-in and cash-received decimal totals used by the declaration DTOs.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class CashDeclarationIncrementValue
    {
        public decimal CashOut { get; set; }
        public decimal CashIn { get; set; }

        public decimal CashReceived { get; set; }
    }
}
