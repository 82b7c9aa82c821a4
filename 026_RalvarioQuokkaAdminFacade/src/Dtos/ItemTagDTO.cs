namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// A tag that menu items carry, keyed by Code.
    /// </summary>
    public class ItemTagDTO
    {
        public string Code { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string Color { get; set; }
    }
}
