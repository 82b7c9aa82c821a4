/*
 * Team order states Init, AllSplit and Finish, valued 0 to 2.
 */
namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    public enum TeamsOrderStatusEnum
    {
        Init = 0,
        AllSplit = 1,
        Finish=2
    }
}
