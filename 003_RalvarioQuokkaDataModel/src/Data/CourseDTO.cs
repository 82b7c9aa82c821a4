/*
 * Describes a course with its code, descriptive texts, sort position and the menu categories it
 * refers to.
 */
namespace Ralvario.Quokka.DataModel.Data
{
    public class CourseDTO
    {
        public string CourseCode { get; set; }
        public string Description1 { get; set;}
        public string Description2 { get; set;}
        public string CultureDescription { get; set;}
        
        public int OrderIndex { get; set; }
        public IList<MenuCategoryReferDTO> MenuCategories { get; set; }

    }
}
