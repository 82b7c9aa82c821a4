/*
 * Derives from ProfileSpecialTime without adding or overriding any members.
 */
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    public class ProfileSpecialTimeDTO : ProfileSpecialTime
    {

    }

}
