namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// The admin pages edit a discount schema with the same fields the order screens read.
    /// </summary>
    public class DiscountSchemaDTO : Ralvario.Quokka.Facade.Dtos.DiscountSchemaDTO
    {
    }
}
