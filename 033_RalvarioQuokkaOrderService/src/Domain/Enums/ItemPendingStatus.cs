namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// Pending state of one item. The values are stored as integers, so do not renumber them.
    /// </summary>
    public enum ItemPendingStatus
    {
        /// <summary>
        /// 正常菜品，没有任何pending
        /// </summary>
        NotPending = 0,

        /// <summary>
        /// pending中
        /// </summary>
        Pending = 1,

        /// <summary>
        /// 同意
        /// </summary>
        Pass = 2,

        /// <summary>
        /// 拒绝
        /// </summary>
        Reject = 3,

        /// <summary>
        /// 自动同意
        /// </summary>
        AutoPass = 4,

        /// <summary>
        /// 移菜
        /// </summary>
        Move = 5,

        /// <summary>
        /// Approved from the POS order screen.
        /// </summary>
        Waiting = 6
    }
}
