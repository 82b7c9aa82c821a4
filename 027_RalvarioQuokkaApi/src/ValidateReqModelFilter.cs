/*
 * Rejects requests with model-binding errors before the action runs, replying with a JSON
 * ResponseMessage of code "1001" whose message lists each error on its own line. For valid
 * requests, it reads the MerchantId and BranchId headers and stores them in RequestContext when
 * InitDefaultOrgSetting returns false and both headers are non-blank. RequestContext is cleared
 * after the result executes.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Facade.Settings;

namespace Ralvario.Quokka.Api
{
    public class ValidateReqModelFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext actionContext)
        {
            // 检查请求模型的有效性
            if (!actionContext.ModelState.IsValid)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                foreach (var item in actionContext.ModelState)
                {
                    foreach (var error in item.Value.Errors)
                    {
                        sb.AppendLine(error.ErrorMessage);
                    }
                }

                // Assigning Result short-circuits the pipeline, so the action itself never runs.
                ResponseMessage message = new ResponseMessage() { Code = "1001", Message = sb.ToString() };

                actionContext.Result = new JsonResult(message, new CustomJsonSerializerSettings());

                // Returning here skips the merchant header handling for invalid requests.
                return;
            }

            string msg = SetMerchantInfo(actionContext.HttpContext.Request);
            if (!string.IsNullOrWhiteSpace(msg))
            {
                ResponseMessage message = new ResponseMessage() { Code = "1001", Message = msg };
                actionContext.Result = new JsonResult(message, new CustomJsonSerializerSettings());
            }
        }

        public override void OnResultExecuted(ResultExecutedContext context)
        {
            // Clears the values SetMerchantInfo may have stored, once the response result has run.
            RequestContext.ClearValue();
            base.OnResultExecuted(context);
        }


        /// <summary>
        /// 设置登录商户信息
        /// </summary>
        private static string SetMerchantInfo(HttpRequest httpRequest)
        {


            GetHeaderValue(httpRequest, "MerchantId", out string merchantId);
            GetHeaderValue(httpRequest, "BranchId", out string branchId);
          

            // InitDefaultOrgSetting is evaluated first on every request, even when the headers are
            // missing, because && short-circuits left to right.
            if (!OrgSettingManager.InitDefaultOrgSetting() && !string.IsNullOrWhiteSpace(merchantId) && !string.IsNullOrWhiteSpace(branchId))
            {
                RequestContext.SetValue(merchantId, branchId);
            }
            return null;
        }

        private static void GetHeaderValue(HttpRequest httpRequest, string headerKey, out string param)
        {
            param = string.Empty;
            // Header names are matched case-insensitively, so "merchantid" also matches. A missing
            // header leaves param empty.
            string headerKeyStr = httpRequest.Headers.Keys.FirstOrDefault(x => x.Equals(headerKey, StringComparison.CurrentCultureIgnoreCase));
            if (!string.IsNullOrEmpty(headerKeyStr) && httpRequest.Headers.TryGetValue(headerKeyStr, out var paramValue))
            {
                // If a header has several values, only the first is used.
                param = paramValue.First();
            }
        }
    }
}
