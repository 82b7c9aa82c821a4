/*
 * AccessRightDTO lists a field with its menu name and flag. AccessRightReq carries only the field
 * and flag.
 */
namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    public class AccessRightDTO
    {
        public string? FieldName { get; set; }
        public string? MenuName { get; set; }
        public bool Authorized { get; set; }
    }

    public class AccessRightReq
    {
        public string? FieldName { get; set; }
        public bool Authorized { get; set; }
    }
}
