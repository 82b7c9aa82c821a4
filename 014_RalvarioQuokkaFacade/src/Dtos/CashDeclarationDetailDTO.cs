/*
 * Adds the cash-in, cash-out and cash-received totals to a cash declaration.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class CashDeclarationDetailDTO : CashDeclarationDTO
    {
        public CashDeclarationIncrementValue IncrementValue { get; set; }
    }
}
