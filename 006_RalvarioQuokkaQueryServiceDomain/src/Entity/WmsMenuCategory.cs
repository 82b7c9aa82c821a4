namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// A menu category (category) exported to the warehouse. Category is its name.
    /// </summary>
    public class WmsMenuCategory
    {
        public string Code { get; set; }
        public string Category { get; set; }
        public int OrderIndex { get; set; }
    }
}
