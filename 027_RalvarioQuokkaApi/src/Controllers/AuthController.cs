/*
 * Anonymous authentication endpoints under api/auth/{action} that hand each request to an
 * AuthHandler taken from the Ninject kernel. The controller itself only adapts HTTP to handler
 * calls. Login is the only action that adds data of its own: the caller's remote address, which is
 * passed on only when it has the shape of a dotted IPv4 address and is otherwise replaced by null.
 */
using Ninject;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Handler;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.DataModel.Auth;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Microsoft.AspNetCore.Http;
using System.Text.RegularExpressions;
using System.Resources;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace Ralvario.Quokka.Api.Controllers
{
    [ApiController]
    [Route("api/auth/[action]")]
    [AllowAnonymous]
    public class AuthController : AbstractController
    {
        /// <summary>
        /// Injected accessor, used only by Login to read the connection's remote address.
        /// </summary>
        private IHttpContextAccessor _accessor;
        public AuthController(IHttpContextAccessor accessor)
        {
            this._accessor = accessor;
        }
        /// <summary>
        /// Resolves the handler from the kernel on every access, so each action gets whatever
        /// instance the kernel's binding yields.
        /// </summary>
        private AuthHandler AuthHandler
        {
            get
            {
                return StaticUtility.Kernel.Get<AuthHandler>();
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="loginReq">返回请求体</param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("login")]
        public RespMessage<LoginResp> Login([FromBody] LoginReq loginReq)
        {
            string ipAdress = _accessor.HttpContext.Connection.RemoteIpAddress.ToString();
            if (!IsIPAddress(ipAdress))
            {
                ipAdress = null;
            }
            return AuthHandler.Login(loginReq, ipAdress);
        }

        private bool IsIPAddress(String str1)
        {
            if (str1 == null || str1 == string.Empty || str1.Length < 7 || str1.Length > 15)
                return false;

            // Only the shape is checked: four groups of 1–3 digits joined by dots, with no range
            // test on each group.
            string regformat = @"^\d{1,3}[\.]\d{1,3}[\.]\d{1,3}[\.]\d{1,3}$";

            Regex regex = new Regex(regformat, RegexOptions.IgnoreCase);
            return regex.IsMatch(str1);
        }


        /// <summary>
        /// 终端绑定
        /// </summary>
        /// <param name="bindTerminalReq">返回请求体</param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("bind")]
        public RespMessage<BindTerminalResp> BindTeminal([FromBody] BindTerminalReq bindTerminalReq)
        {
            // The binding request body goes to the handler unchanged.
            return AuthHandler.BindTeminal(bindTerminalReq);
        }

        [HttpGet]
        [ActionName("usernames")]
        public RespMessage<IEnumerable<UserNameResponse>> ListUserNames()
        {
            return AuthHandler.ListUserNames();
        }

        /// <summary>
        /// 在线ID下单，快速点菜账户登录
        /// </summary>
        /// <param name="loginReq">登录请求体</param>
        /// <returns>返回登录成功或者失败</returns>
        [HttpPost]
        [ActionName("login-proxy")]
        public ResponseMessage LoginProxy([FromBody] LoginProxyReq loginReq)
        {
            // The proxy login body goes to the handler unchanged, and the handler builds the
            // untyped ResponseMessage.
            return AuthHandler.LoginProxy(loginReq);
        }

        /// <summary>
        /// 主配送APP通过token从票平台拿到商家的token信息
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ActionName("gateway-token")]
        public ResponseMessage GatewayToken()
        {
            // No request data is bound here, so the action passes the handler nothing.
            return AuthHandler.GatewayToken();
        }

        /// <summary>
        /// There is no [FromBody], but [ApiController] infers the body as the source for this
        /// complex-type parameter.
        /// </summary>
        [HttpPost]
        [ActionName("check-discount-permission")]
        public ResponseMessage CheckDiscountPermission(CheckDiscountPermissionReq req)
        {
            return AuthHandler.CheckDiscountPermission(req);
        }
    }
}
