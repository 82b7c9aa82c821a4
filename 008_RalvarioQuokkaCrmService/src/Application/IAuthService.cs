/*
 * Declares payment token verification, overloaded to accept either a PaymentTokenVerifyCommand or
 * a PaymentVerifyInfoCommand, and verification code sending, which returns an object payload
 * rather than a string.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Commands;

namespace Ralvario.Quokka.Crm.Service.Application
{
    /// <summary>
    /// pay service
    /// </summary>
    public interface IAuthService
    {
        RespMessage<string> PaymentTokenVerify(PaymentTokenVerifyCommand command);

        RespMessage<string> PaymentTokenVerify(PaymentVerifyInfoCommand command);

        /// <summary>
        /// send valid code
        /// </summary>
        RespMessage<object> SendVerifyCode(SendVerifyCodeCommand command);

    }
}
