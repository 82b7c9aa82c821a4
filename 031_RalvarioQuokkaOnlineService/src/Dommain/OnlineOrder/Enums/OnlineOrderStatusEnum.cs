namespace Ralvario.Quokka.Online.Service.Dommain.OnlineOrder.Enums
{
    /// <summary>
    /// Status of an online order on the cloud (OrderBriefInfoDTO.Status).
    /// </summary>
    public enum OnlineOrderStatusEnum
    {
        /// <summary>
        /// New order, not yet taken by the branch.
        /// </summary>
        PreviewNew = 1,
        /// <summary>
        /// Taken by the branch.
        /// </summary>
        Accepted = 2,
    }
}
