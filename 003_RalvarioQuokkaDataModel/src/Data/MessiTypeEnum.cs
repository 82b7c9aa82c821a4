namespace Ralvario.Quokka.DataModel.Data
{
    /// <summary>
    /// 信箱类型
    /// </summary>
    public enum MessiTypeEnum
    {
        /// <summary>
        /// Zero is the default when no message type is set, so an unassigned value reads as None.
        /// </summary>
        None = 0,
        /// <summary>
        /// 普通文本消息
        /// </summary>
        NormalText = 1,
        /// <summary>
        /// 呼叫服务
        /// </summary>
        CallForService = 2,
        /// <summary>
        /// 呼叫结账
        /// </summary>
        CallForCheckOut = 3
    }
}
