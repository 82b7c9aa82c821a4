namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    /// <summary>
    /// Public fields rather than properties, so serializers that only read properties will skip
    /// them.
    /// </summary>
    public class EftCallbackDTO
    {
        /// <summary>
        /// 回调结果类型
        /// </summary>
        public string responseType;
        /// <summary>
        /// 回调ID
        /// </summary>
        public string relateBusinessId;
        /// <summary>
        /// json字符串类的回调结果
        /// </summary>
        public string dataJson;
    }
}
