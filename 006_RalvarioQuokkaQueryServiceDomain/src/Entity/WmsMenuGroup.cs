namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// A menu group (menugroup) exported to the warehouse.
    /// </summary>
    public class WmsMenuGroup
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
