namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// One entry of the permission catalogue: the access field it names and its display name.
    /// </summary>
    public class MenuDTO
    {
        public string FieldName { get; set; }

        public string MenuName { get; set; }
    }
}
