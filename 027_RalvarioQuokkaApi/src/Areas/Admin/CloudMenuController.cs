/*
 * Admin endpoints for cloud menu versions: listing the known versions, confirming a pending menu
 * update, and asking whether a newer version exists. Each action forwards straight to the menu
 * sync facade, which is resolved from the kernel on every property access. Each result is wrapped
 * in a success message.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Ninject;
using System;
using Ralvario.Quokka.Api.core.Areas.Admin;
using Ralvario.Quokka.Facade;
using Ralvario.Quokka.Facade.Sync;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.MenuSync;

namespace Ralvario.Quokka.Api.Areas.Admin;

[Route("admin/api/cloudmenu")]
[ApiController]
[AllowAnonymous]
public class CloudMenuController : AdminControllerBase
{
    public MenuSyncDealFacade MenuSyncDealFacade =>
      StaticUtility.Kernel.Get<MenuSyncDealFacade>();


    [HttpGet("list")]
    public RespMessage<IEnumerable<CloudMenuVersionDTO>> List()
    {
        var list = MenuSyncDealFacade.List();

        return RespMessage<IEnumerable<CloudMenuVersionDTO>>.Success(list);
    }

    [HttpPost("confirm/update")]
    public RespMessage<string> ConfirmUpdate()
    {
        MenuSyncDealFacade.confirmMenuUpdate();
        return RespMessage<string>.Success("");
    }

    [HttpGet("new/version/query")]
    public RespMessage<CloudMenuVersionDTO?> NewVersionQuery()
    {
        // The result type is nullable, and a null is still returned as the Data of a success
        // response rather than as an error.
        var Version = MenuSyncDealFacade.hasNewVersion();
        return RespMessage<CloudMenuVersionDTO?>.Success(Version);
    }
}
