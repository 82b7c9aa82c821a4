namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// An item group; the name is also its key.
    /// </summary>
    public class ItemGroupDTO
    {
        public string GroupName { get; set; }
    }
}
