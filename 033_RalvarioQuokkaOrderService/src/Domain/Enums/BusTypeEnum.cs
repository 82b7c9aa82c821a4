namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// Business type of a sync queue row (BusType column); the readers pass these numbers.
    /// </summary>
    public enum BusTypeEnum
    {
        Booking = 1,
        Online = 2,
        Table = 3,
        Menu = 4
    }
}
