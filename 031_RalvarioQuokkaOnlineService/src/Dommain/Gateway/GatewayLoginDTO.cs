namespace Ralvario.Quokka.Online.Service.Dommain.Gateway
{
    /// <summary>
    /// gateway token
    /// </summary>
    public class GatewayLoginDTO
    {
        /// <summary>
        /// UserID
        /// </summary>
        public string UserID { get; set; }
        /// <summary>
        /// 1022-账密认证登录; 1023-口令认证登录
        /// </summary>
        public int LoginMethod { get; set; }
        /// <summary>
        /// token
        /// </summary>
        public string Token { get; set; }
    }
}
