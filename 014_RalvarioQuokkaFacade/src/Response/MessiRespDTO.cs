/*
 * Exposes MessiDTO unchanged under a response type name and adds no members.
 */
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Facade.Response
{
    public class MessiRespDTO : MessiDTO
    {
    }
}
