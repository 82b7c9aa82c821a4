/*
 * Pairs an item code with its ingredients text.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class IngredientsInfoDTO
    {
        public string ItemCode { get; set; }
        public string Ingredients { get; set; }
    }
}
