namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// A menu item (menuitem) exported to the warehouse, with the code of its category.
    /// </summary>
    public class WmsMenuItem
    {
        public string ItemCode { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string CategoryCode { get; set; }
        public string ItemGroup { get; set; }
        public decimal Price { get; set; }
        public decimal TaxRate { get; set; }
    }
}
