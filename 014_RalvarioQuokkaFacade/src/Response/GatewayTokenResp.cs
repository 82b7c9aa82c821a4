/*
 * Returns the outcome of a gateway login, with the user ID, token and an integer configuration
 * type.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class GatewayTokenResp
    {
        /// <summary>
        /// 0：登录失败
        /// 1：登录成功
        /// </summary>
        public bool LoginResult { get; set; }

        public long UserId { get; set; }

        public string? Token { get; set; }

        public int ConfigType { get; set; }
    }
}
