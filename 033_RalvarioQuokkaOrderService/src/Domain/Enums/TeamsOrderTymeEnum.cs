/*
 * Team order kinds, declaring only TeamBalace with value 0.
 */
namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    public enum TeamsOrderTymeEnum
    {
        TeamBalace = 0
    }
}
