namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    /// <summary>
    /// 获取EFToken的数据结构
    /// </summary>
    public class EftTokenDTO
    {
        /// <summary>
        /// Token的时间戳
        /// </summary>
        public long TokenValidDuration { get; set; }
        /// <summary>
        /// token字符串
        /// </summary>
        public string Token { get; set; }
    }
}
