namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// 订单操作状态
    /// </summary>
    public enum OrderOperateType
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default = 0,
        /// <summary>
        /// 审批
        /// </summary>
        Approve = 1,
        /// <summary>
        /// 删除
        /// </summary>
        Delete = 2
    }
}
