/*
 * An empty public class with no members or behaviour.
 */
namespace Ralvario.Quokka.DataSync.Service
{
    public class IRalvarioNumbatRequestService
    {
    }
}
