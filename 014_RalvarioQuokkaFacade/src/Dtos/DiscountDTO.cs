/*
 * Describes one discount by code and description, with a rate and a numeric kind.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class DiscountDTO
    {
        public string Code { get; set; }

        public string Description { get; set; }

        public decimal DiscountRate { get; set; }

        public int DiscountKind { get; set; }
    }
}
