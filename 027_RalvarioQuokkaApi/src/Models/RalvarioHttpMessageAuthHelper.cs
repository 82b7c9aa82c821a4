/*
 * Decides whether an incoming HTTP request may proceed, returning false with a message when it may
 * not. ValidateTicket reads headers through GetHeaderValue, sets per-request tenant, language and
 * product context, and then runs a chain of early exits: non-API paths, a QA debug header, a
 * validation whitelist, a device-license check and finally token validation. The services are
 * resolved from the Ninject kernel on every property access. Body logging buffers the request and
 * rewinds it, so later readers still see the full body.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Http;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Service;
using Ralvario.Quokka.Facade.Settings;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Api.Models
{
    public class RalvarioHttpMessageAuthHelper
    {

        /// <summary>
        ///     machine service
        /// </summary>
        private static IMachineService MachineService => StaticUtility.Kernel.Get<IMachineService>();

        /// <summary>
        ///     SysParameterService
        /// </summary>
        private static ISysParameterService SysParameterService => StaticUtility.Kernel.Get<ISysParameterService>();

        /// <summary>
        /// Resolved from the kernel each time it is read, like the two services above.
        /// </summary>
        private static DataHandler DataHandler =>  StaticUtility.Kernel.Get<DataHandler>();

        /// <summary>
        /// Any exception from a step below becomes false, with the exception text as the message.
        /// </summary>
        public static bool ValidateTicket(HttpRequest httpRequest, string systemKey, out string message)
        {
            try
            {
                var url = httpRequest.Path.ToString();

                // Only POST bodies are logged, and paths containing any of the three listed
                // fragments are left out.
                if (httpRequest.Method == "POST" && !url.Contains("active-jobs")&& !url.Contains("search-count")&& !url.Contains("form-video"))
                {
                    var requestBody = GetBodyJson(httpRequest);
                    LogHelper.Debug("Request Url:" + url + " Request Body:" + requestBody);
                }

                // Non-API paths pass before any header is read or any context is set.
                if (HttpGeneralAuthHelper.IsNotApi(url))
                {
                    message = "";
                    return true;
                }

                LogHelper.Debug(
                    $"{httpRequest.Method.ToString()}{Environment.NewLine}--[URL]:{url}{Environment.NewLine}{httpRequest.QueryString}");

                var debugMode = "";
                GetHeaderValue(httpRequest, "debugMode", out debugMode);
                // In QA, any non-empty debugMode header skips every later step, including tenant
                // and language setup.
                if (StaticConfig.Environment == RunEnvironmentTypeEnum.QA
                    && debugMode != null && debugMode.Length > 0)
                {
                    message = "";
                    return true;
                }

                var langVal = "";
                GetHeaderValue(httpRequest, "Accept-Language", out langVal);
               
                var tokenStr = "";
                GetHeaderValue(httpRequest, "Token", out tokenStr);

                var timestamp = "";
                GetHeaderValue(httpRequest, "Timestamp", out timestamp);

                var clientUniqueID = "";
                GetHeaderValue(httpRequest, "ClientUniqueID", out clientUniqueID);

                var productCode = "";
                GetHeaderValue(httpRequest, "Productcode", out productCode);

                var merchantId = "";
                GetHeaderValue(httpRequest, "MerchantId", out merchantId);
                var branchId = "";
                GetHeaderValue(httpRequest, "BranchId", out branchId);

                // Tenant scope is set only when InitDefaultOrgSetting returns false and both ids
                // are present.
                if (!OrgSettingManager.InitDefaultOrgSetting() && !string.IsNullOrWhiteSpace(merchantId) &&
                    !string.IsNullOrWhiteSpace(branchId))
                {
                    //设置请求的租户作用域(多租户处理)
                    RequestContext.SetValue(merchantId, branchId);
                }

                // The product code header decides the machine type used for the license and token
                // checks.
                var machineType = MachineProductConvert.ToMachineType(productCode);

                if (!string.IsNullOrEmpty(langVal))
                {
                    //update language data to sys language cache mem
                    SysParameterService.RefreshLangSettings(false);
                    RequestContext.AcceptLanguage = langVal;

                    //get language in request header
                    var headerAcceptLang =
                        httpRequest.GetTypedHeaders().AcceptLanguage?.OrderByDescending(x => x.Quality ?? 1).Select(x => x.Value.ToString()).ToArray() ??
                        Array.Empty<string>();

                    RequestThread.SetLanguage(headerAcceptLang);
                }

                // This check comes after language setup, so whitelisted calls still get the
                // request language.
                if (HttpGeneralAuthHelper.IsInAllValidateWhite(url)
                )
                {
                    message = "";
                    return true;
                }

                var ts = 0L;
                if (!string.IsNullOrWhiteSpace(timestamp))
                {
                    // A non-numeric Timestamp header throws here and the request is rejected
                    // through the catch.
                    ts = long.Parse(timestamp);
                }


                // The device check is skipped for license-whitelisted paths and for the admin
                // portal machine type.
                if (!HttpGeneralAuthHelper.IsInLicenseWhite(url, httpRequest.Method) && machineType!= MachineTypeEnum.AdminPortal)
                {
                    var machine = MachineService.GetMachineByClientUinqueID(clientUniqueID, machineType);

                    // The client device id is validated only when the path is not licensed for the
                    // machine's type.
                    if(!HttpGeneralAuthHelper.MachinePathLicenseAlow(url, machine.MachineType))
                    {
                        var validateClientDeviceIDResult =
                            DataHandler.ValidateClientDeviceID(clientUniqueID, machineType);

                        if (!validateClientDeviceIDResult.isSuccess())
                        {
                            message = validateClientDeviceIDResult.Message;
                            return false;
                        }
                    }

                   
                }

                RequestContext.ProductCode = productCode;

                // ValidateToken fills message, and that text is returned to the caller.
                var isAuth = HttpGeneralAuthHelper.ValidateToken(url, tokenStr, out message, machineType);

                if (!isAuth)
                {
                    // for local develop env, just return true directly.
                    if (StaticConfig.Environment == RunEnvironmentTypeEnum.QA)
                    {
                        return true;
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                message = ex.Message;

                return false;
            }
        }

        private static string GetBodyJson(HttpRequest request)
        {
            // Buffering lets the body be read again, and the position is reset below so later
            // readers start from the beginning.
            request.EnableBuffering();

            var body = "";
            var stream = request.Body;
            // The body is read only when Content-Length is positive, so a body with no declared
            // length is logged as empty.
            if (request.ContentLength != null && request.ContentLength > 0)
            {
                var bodyStream = new StreamReader(stream, System.Text.Encoding.UTF8);
                // Blocks on the async read until the whole body has been read.
                body = bodyStream.ReadToEndAsync().Result;
            }

            request.Body.Position = 0;

            return body;
        }

        private static void GetHeaderValue(HttpRequest httpRequest, string headerKey, out string param)
        {
            param = string.Empty;
            // The header name is matched ignoring case; when the header is missing, param stays
            // empty, and otherwise it holds the first value.
            var tempKey = httpRequest.Headers.Keys.FirstOrDefault(x =>
                x.Equals(headerKey, StringComparison.CurrentCultureIgnoreCase));
            if (!string.IsNullOrEmpty(tempKey) && httpRequest.Headers.TryGetValue(tempKey, out var values))
                param = values.First();
        }


    }
}
