namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Payment method as listed to the POS and cashier clients (DataQueryFacade.ListPayments); the
    /// same fields as the admin setup DTO.
    /// </summary>
    public class PaymentMethodDTO : Ralvario.Quokka.Admin.Facade.Dtos.PaymentMethodDTO
    {
    }
}
