namespace Ralvario.Quokka.Order.Service.Domain.VO
{
    /// <summary>
    /// One done action on a kitchen screen row: the row's data with the done quantity and time of
    /// that action, so a row done in two steps appears twice.
    /// </summary>
    public class KitchenDoneItemVO : KitchenScreenItemDataVO
    {
        /// <summary>
        /// Id of the done activity.
        /// </summary>
        public long BuzId { get; set; }
    }
}
