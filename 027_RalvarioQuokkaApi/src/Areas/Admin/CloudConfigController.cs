/*
 * Exposes one admin POST endpoint that pushes the local configuration to the cloud through the
 * sync facade. It returns success with an empty string payload once the push call returns.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Ninject;
using Ralvario.Quokka.Api.core.Areas.Admin;
using Ralvario.Quokka.Facade;
using Ralvario.Quokka.Facade.Sync;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;

namespace Ralvario.Quokka.Api.Areas.Admin;

[Route("admin/api/cloudconfig")]
[ApiController]
[AllowAnonymous]
public class CloudConfigController : AdminControllerBase
{
    /// <summary>
    /// Resolved from the Ninject kernel on every access, so whether calls share an instance depends
    /// on the kernel binding.
    /// </summary>
    public SyncCloudConfigFacade SyncCloudConfigFacade =>
        StaticUtility.Kernel.Get<SyncCloudConfigFacade>();

    [HttpPost("push")]
    public RespMessage<string> ConfirmUpdate()
    {
        SyncCloudConfigFacade.PushLocalConfigToCloud();
        return RespMessage<string>.Success("");
    }
}
