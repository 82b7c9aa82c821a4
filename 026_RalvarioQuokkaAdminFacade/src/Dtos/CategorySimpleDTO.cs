/*
 * Copies MenuCategory entities into a four-field DTO. Map copies one entity, and MapList applies
 * Map to each element in order.
 */
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    public class CategorySimpleDTO
    {
        public string Code { get; set; }
        public string Category { get; set; }
        public int OrderIndex { get; set; }
        public string CultureCategory { get; set; }

        /// <summary>
        /// A null entity throws NullReferenceException when its properties are read.
        /// </summary>
        public static CategorySimpleDTO Map(MenuCategory entity)
        {
            return new CategorySimpleDTO()
            {
                Code = entity.Code,
                Category = entity.Category,
                OrderIndex = entity.OrderIndex,
                CultureCategory = entity.CultureCategory
            };
        }

        /// <summary>
        /// ToList runs the query at once, so the returned list is independent of later changes to
        /// the source. A null sequence throws ArgumentNullException.
        /// </summary>
        public static List<CategorySimpleDTO> MapList(IEnumerable<MenuCategory> entities)
        {
            return entities.Select(entity => Map(entity)).ToList();
        }
    }
}
