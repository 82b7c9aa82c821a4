namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    /// <summary>
    /// 获取Linkly的签名结果的数据结构
    /// </summary>
    public class LinklySignResultDTO
    {
        /// <summary>
        /// 不支持打折抵扣
        /// </summary>
        public bool NotSupportDeduct { get; set; }
        /// <summary>
        /// 是否显示签名对话框
        /// </summary>
        public bool ShowSignDialog { get; set; }
    }
}
