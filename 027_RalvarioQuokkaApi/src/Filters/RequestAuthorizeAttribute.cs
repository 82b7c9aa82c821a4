/*
 * Authorization filter run before actions. For paths the helper treats as API paths, it first puts
 * the configured merchant and branch into RequestContext. It then short-circuits with code 1500
 * while the menu lock is held, or with 1501 while the config lock is held. Every request that gets
 * past that must pass ticket validation against the system key, or it is answered with code 1401
 * and the validator's message. Assigning Result stops the pipeline, so the action never runs.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Api.Models;
using System.Net.Http.Headers;
using System.Net.Http;
using Microsoft.AspNetCore.Http;
using Ralvario.Infrastructure.Common.Entities;
using Microsoft.Extensions.Primitives;

namespace Ralvario.Quokka.Api.Filters
{
    public class RequestAuthorizeAttribute : IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext actionContext)
        {
            //uri
            var requestUri = actionContext.HttpContext.Request.Path.Value;
            // The branch runs when IsNotApi returns false.
            if (!Common.Http.HttpGeneralAuthHelper.IsNotApi(requestUri))
            {
                RequestContext.SetValue(Common.Config.QuokkaStaticConfig.MerchantId, Common.Config.QuokkaStaticConfig.BranchId);
                // The menu lock is checked before the config lock, so when both are held the
                // response is 1500.
                if (Facade.General.SimpleSyncLocker.isInLock("Menu_In_Updating"))
                {
                    RespMessage<string> respMessage = new RespMessage<string>()
                    {
                        Code = "1500",
                        Message = ""
                    };
                    actionContext.Result = new JsonResult(respMessage, new CustomJsonSerializerSettings());
                    return;
                }
                if (Facade.General.SimpleSyncLocker.isInLock("Config_In_Updating"))
                {
                    RespMessage<string> respMessage = new RespMessage<string>()
                    {
                        Code = "1501",
                        Message = ""
                    };
                    actionContext.Result = new JsonResult(respMessage, new CustomJsonSerializerSettings());
                    return;
                }

            }

            // Ticket validation applies to all paths, including those that skipped the API branch.
            var systemKey = Infrastructure.Common.Config.StaticConfig.Settings.SystemKey;
            var req = actionContext.HttpContext.Request;
            string errMsg;
            // On success the method returns with no Result set, which lets the request continue.
            if (RalvarioHttpMessageAuthHelper.ValidateTicket(req, systemKey, out errMsg))
            {
                return;
            }
            HandleUnauthorizedRequest(actionContext, errMsg);
        }

        /// <summary>
        /// Logs the validator's message at info level and answers with code 1401, carrying that
        /// same message.
        /// </summary>
        protected void HandleUnauthorizedRequest(AuthorizationFilterContext actioncontext, String message)
        {
            var reason = message;
            LogHelper.Info(reason);

            RespMessage<string> respMessage = new RespMessage<string>()
            {
                Code = "1401", //无效的请求
                Message = reason
            };
            actioncontext.Result = new JsonResult(respMessage, new CustomJsonSerializerSettings());
        }
    }
}
