/*
 * Offers a client version check under api/version, which forwards the client name and version
 * string to VersionHandler unchanged. It also has a test endpoint whose only effect is to throw.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Encodings.Web;
using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Data.Repository;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.Controllers
{
    [Route("api/version/[action]")]
    [ApiController]
    [AllowAnonymous]
    public class VersionController : AbstractController
    {
        VersionHandler VersionHandler => StaticUtility.Kernel.Get<VersionHandler>();

        /// <summary>
        /// 检查最新客户端版本
        /// </summary>
        /// <param name="clientName"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        [HttpGet, ActionName("check-version")]
        public RespMessage<ClientVersionDTO> CheckVersion(string clientName, string version)
        {
            // Both arguments may be null when the query omits them; they reach the handler as
            // bound.
            return VersionHandler.CheckVersion(clientName, version);
        }

        /// <summary>
        /// 异常测试
        /// </summary>
        /// <returns></returns>
        [HttpGet, ActionName("test")]
        public ResponseMessage ErrorTest()
        {
            // This action always throws, so it never produces a ResponseMessage. The exception
            // leaves the action and is handled by the request pipeline's error handling.
            throw new Exception("TEST");
        }
    }
}
