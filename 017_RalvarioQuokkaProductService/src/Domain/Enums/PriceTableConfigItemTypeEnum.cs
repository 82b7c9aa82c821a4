/*
 * Kinds of entry a price table config can target, numbered from 1.
 */
namespace Ralvario.Quokka.Product.Service.Domain.Enums
{
    public enum PriceTableConfigItemTypeEnum
    {
        ITEM = 1,
        INSTRUCTION_GROUP = 2,
        OPTION_SET = 3
    }
}
