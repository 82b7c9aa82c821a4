namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// Code and description of a menu group, for pick lists.
    /// </summary>
    public class MenuGroupReferDTO
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
