/*
 * Relays payment token checks, payment verification and verification code requests to the remote
 * service under the configured ServiceUrl, each through a new HttpHelper whose RespMessage is
 * returned directly. Only the PaymentVerifyInfoCommand overload puts a merchant in the URL, read
 * from RequestContext.MerchantId, so that context must be set for the current request before it is
 * called.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Queries;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class AuthService : IAuthService
    {
        /// <summary>
        /// The customer id and payment token go to the cloud as query parameters.
        /// </summary>
        public RespMessage<string> PaymentTokenVerify(PaymentTokenVerifyCommand command) 
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos-auth/payment-token-verify-info";
            return new HttpHelper<string>().HTTPGet(url, command);
        }

        /// <summary>
        /// The overload is chosen by command type: this version posts its command as JSON, while
        /// the PaymentTokenVerifyCommand version uses GET.
        /// </summary>
        public RespMessage<string> PaymentTokenVerify(PaymentVerifyInfoCommand command)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/auth/{RequestContext.MerchantId}/payment-verify-ino";
            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }

        public RespMessage<object> SendVerifyCode(SendVerifyCodeCommand command) 
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/auth/verification-code";
            return new HttpHelper<object>().HTTPJsonPost(url, command);
        }

    }
}
