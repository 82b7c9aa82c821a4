using System.Collections.Generic;

namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// The menu exported to the warehouse: groups, categories and items.
    /// </summary>
    public class WmsMenuInfo
    {
        public IEnumerable<WmsMenuGroup> MenuGroups { get; set; }
        public IEnumerable<WmsMenuCategory> MenuCategories { get; set; }
        public IEnumerable<WmsMenuItem> MenuItems { get; set; }
    }
}
