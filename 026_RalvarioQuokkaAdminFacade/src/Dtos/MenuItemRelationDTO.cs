namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// One relation of a menu item: the linked item and the item it relates to.
    /// </summary>
    public class MenuItemRelationDTO
    {
        public long BuzId { get; set; }

        public string ItemCode { get; set; }

        public string LinkItemCode { get; set; }

        public string RelateItemCode { get; set; }
    }
}
