/*
 * Three strings naming a target's type, code and display name.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class ScopeTargetDTO
    {
        public string TargetType { get; set; }

        public string TargetCode { get; set; }

        public string TargetName { get; set; }
    }
}
