/*
 * Exposes login, terminal binding, user listing, gateway token, verify-code and
 * discount-permission checks as handler methods that delegate to the injected AuthFacade and wrap
 * its results in response messages. Failures surface differently: Login throws MessageException,
 * LoginProxy returns a fail message, and BindTeminal returns an error message.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;

namespace Ralvario.Quokka.Handler
{
	public class AuthHandler : IRequestHandler
	{
		/// <summary>
		/// Ninject sets this property after construction, and every handler method dereferences it.
		/// </summary>
		[Inject]
		public AuthFacade AuthFacade { get; set; }

		public RespMessage<DataModel.Auth.LoginResp> Login(DataModel.Auth.LoginReq loginReq, string ip)
		{
			var result = AuthFacade.Login(loginReq, ip);
			if (result.LoginResult)
				return RespMessage<DataModel.Auth.LoginResp>.Success(result);

            // A failed login propagates as an exception carrying LoginMsg rather than as an error
            // response.
            throw new MessageException(result.LoginMsg);
        }

		public RespMessage<BindTerminalResp> BindTeminal(BindTerminalReq bindTerminalReq)
		{
            BindTerminalResp result = AuthFacade.BindTeminal(bindTerminalReq);
            if (result.BindResult)
            {
                return RespMessage<BindTerminalResp>.Success(result);
            }
            else
            {
				return RespMessage<BindTerminalResp>.Error(result.BindMsg);
            }
        }

		public RespMessage<IEnumerable<UserNameResponse>> ListUserNames()
		{
			return RespMessage<IEnumerable<UserNameResponse>>.Success(AuthFacade.ListUserNames());
		}

		public ResponseMessage LoginProxy(LoginProxyReq loginReq)
		{
			var result = AuthFacade.LoginProxy(loginReq);
			if (result.LoginResult)
				return RespMessage<DataModel.Auth.LoginResp>.Success(result);
            return ResponseMessage.FailMessage(result.LoginMsg);
        }

        public ResponseMessage GatewayToken()
        {
            return RespMessage<GatewayTokenResp>.Success(AuthFacade.GatewayToken());
        }

        public RespMessage<object> SendVerifyCode(SendVerifyCodeCommand command)
		{
			// The facade builds the response itself, so it is returned unchanged.
			return AuthFacade.SendVerifyCode(command);
		}

		public ResponseMessage CheckDiscountPermission(CheckDiscountPermissionReq req)
		{
			var UserInfo = AuthFacade.ValidateUserByPassword(req.UserName, req.Password);
			// Supervisor and SetAnyDiscount each approve any discount before the amount is looked
			// at.
			if (UserInfo.Supervisor)
			{
				return RespMessage<string>.Success("Discount permission verification successful.");
			}

            if (UserInfo.SetAnyDiscount)
			{
                return RespMessage<string>.Success("Discount permission verification successful.");
            }
			else
			{
				// DiscountType 1 compares against the percentage limit and any other type against
				// the cash limit, inclusively; for example, type 1 with value 15 and
				// MaxPercentageDiscount 10 gives false.
				var flag = req.DiscountType == 1 ? UserInfo.MaxPercentageDiscount >= req.DiscountValue : UserInfo.MaxCashDiscount >= req.DiscountValue;
				if (flag)
				{
					return RespMessage<string>.Success("Discount permission verification successful.");
				}
			}
            // Reached only when no rule above grants the discount.
            return RespMessage<string>.Fail("Insufficient permissions.");
        }
	}
}
