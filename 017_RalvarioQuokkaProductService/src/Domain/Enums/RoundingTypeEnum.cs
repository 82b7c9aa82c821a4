/*
 * Rounding steps from none at 0 through one dollar down to five cents.
 */
namespace Ralvario.Quokka.Product.Service.Domain.Enums
{
    public enum RoundingTypeEnum
    {
        NONE = 0,
        ONE_DOLLAR = 1,
        FIFTY_CENT = 2,
        TEN_CENT = 3,
        FIVE_CENT = 4
    }
}
