/*
 * Holds a category's code with its plain and culture-specific names.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class CategorySimpleDTO
    {

        public string Code { get; set; }

        public string Category { get; set; }

        public string CultureCategory { get; set; }
    }
}
