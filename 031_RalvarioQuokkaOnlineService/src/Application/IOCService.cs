/*
 * Declares two configuration lookups, global client settings and a recommendation flag, each
 * returned inside a RespMessage so callers read status together with data.
 */
namespace Ralvario.Quokka.Online.Service.Application
{
    using Ralvario.Infrastructure.Common.Entities;
    using Ralvario.Quokka.Online.Service.Commands;
    using Ralvario.Quokka.Online.Service.Dommain.OC;

    public interface IOCService
    {
        /// <summary>
        /// 获取全局配置
        /// </summary>
        /// <returns></returns>
        RespMessage<GlobalConfigDTO> GlobalConfig();

        /// <summary>
        /// 获取推荐配置
        /// </summary>
        /// <returns></returns>
        RespMessage<bool> GetRecommended();
    }
}
