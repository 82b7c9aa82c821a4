namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// SyncFlag of an OnlineStockSyncRecord; the column defaults to 0 (not synced).
    /// </summary>
    public enum OnlineStockSyncTypeEnum
    {
        /// <summary>
        /// The order's stock has already been taken off.
        /// </summary>
        Always = 1
    }
}
