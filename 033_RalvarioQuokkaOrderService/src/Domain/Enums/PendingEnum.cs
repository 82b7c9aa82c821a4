/*
 * Two-value pending flag: Processing is 0 and Pending is 1.
 */
namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    public enum PendingEnum
    {
        Processing = 0,
        Pending = 1,
    }
}
