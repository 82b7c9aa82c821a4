/*
 * Wraps a single redirect URL returned to the caller.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class RedirectUrlResp
    {
        /// <summary>
        /// 重定向url
        /// </summary>
        public string? RedirectUrl { get; set; }
    }
}
