/*
 * Reads EFT callback data for a payment session from QuokkaStaticConfig.Settings.KiwiServiceUrl,
 * which is a different base address from the ServiceUrl used by the sibling services. Every method
 * builds a URL under /api/vs/eft/callback and sends a GET with no body through a new HttpHelper.
 * It returns the helper's RespMessage without inspecting it. The class holds no state, so calls
 * are independent and can come in any order.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class EftPosCallbackService : IEftPosCallbackService
    {
        /// <summary>
        /// 获取SignReceipt
        /// </summary>
        /// <returns></returns>
        public RespMessage<EftCallbackDTO> GetSignReceipt(string sessionId)
        {
            string url = $"{QuokkaStaticConfig.Settings.KiwiServiceUrl}/api/vs/eft/callback/{sessionId}/sign-bill";

            return new HttpHelper<EftCallbackDTO>().HTTPGet(url);
        }


        /// <summary>
        /// 获取LastLine
        /// </summary>
        /// <returns></returns>
        public RespMessage<EftCallbackDTO> GetLastDisplay(string sessionId)
        {
            string url = $"{QuokkaStaticConfig.Settings.KiwiServiceUrl}/api/vs/eft/callback/{sessionId}/display";
            return new HttpHelper<EftCallbackDTO>().HTTPGet(url);
        }

        /// <summary>
        /// 获取SignReceipt和LastLine
        /// </summary>
        /// <returns></returns>
        public RespMessage<EftCallbackDTO> GetTranscation(string sessionId)
        {
            // This is the bare session path, with no sign-bill or display suffix, and it returns a
            // single EftCallbackDTO.
            string url = $"{QuokkaStaticConfig.Settings.KiwiServiceUrl}/api/vs/eft/callback/{sessionId}";
            return new HttpHelper<EftCallbackDTO>().HTTPGet(url);
        }

        /// <summary>
        /// 检查sessionId是否存在
        /// </summary>
        /// <returns></returns>
        public RespMessage<string> IsExistSessionId(string sessionId)
        {
            string url = $"{QuokkaStaticConfig.Settings.KiwiServiceUrl}/api/vs/eft/callback/{sessionId}/isExist";
            return new HttpHelper<string>().HTTPGet(url);
        }

        /// <summary>
        /// Here the path segment is the EFT type rather than a session id, and the result is typed
        /// as EftTokenDTO instead of EftCallbackDTO.
        /// </summary>
        public RespMessage<EftTokenDTO> RefreshEftToken(string eftType)
        {
            string url = $"{QuokkaStaticConfig.Settings.KiwiServiceUrl}/api/vs/eft/callback/{eftType}/refreshEftToken";
            return new HttpHelper<EftTokenDTO>().HTTPGet(url);
        }
    }
}
