namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// Status column of a sync queue row (syncbusdatatable). A row is queued with 0; rows in 0 or
    /// Sending are picked up again, SyncSuccess and SyncFail are final.
    /// </summary>
    public enum SyncBusStatusEnum
    {
        SyncSuccess = 1,
        Sending = 2,
        SyncFail = 3
    }
}
