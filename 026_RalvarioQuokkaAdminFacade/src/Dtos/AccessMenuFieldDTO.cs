/*
 * Pairs a staff name with one field name, its menu name and an authorised flag.
 */
using System.ComponentModel.DataAnnotations;
namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    public class AccessMenuFieldDTO
    {
        public string? StaffName { get; set; }
        public string? FieldName { get; set; }
        public bool Authorized { get; set; }
        public string? MenuName { get; set; }
    }
}
