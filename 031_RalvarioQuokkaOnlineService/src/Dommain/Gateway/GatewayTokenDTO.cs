namespace Ralvario.Quokka.Online.Service.Dommain.Gateway
{
    /// <summary>
    /// Result of the reservation token exchange. UserId is numeric here, while the login result
    /// carries UserID as a string.
    /// </summary>
    public class GatewayTokenDTO
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// 令牌
        /// </summary>
        public string Token { get; set; }
    }
}
