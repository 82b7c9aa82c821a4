/*
 * Three price types numbered 1 to 3, with no zero member.
 */
namespace Ralvario.Quokka.Product.Service.Domain.Enums
{
    public enum PriceTypeEnum
    {
        Single_Discount = 1,
        Fixed_Price = 2,
        Proportional_Discount = 3
    }
}
