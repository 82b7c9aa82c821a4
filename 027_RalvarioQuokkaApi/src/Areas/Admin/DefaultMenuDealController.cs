/*
 * Reads and replaces the default menu deal container for admin screens. GET returns the whole
 * container from the facade, and PUT hands the posted container back to the facade to store.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Ninject;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Api.core.Areas.Admin;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Api.Areas.Admin;

[Route("admin/api/defaultmenudeal")]
[ApiController]
[AllowAnonymous]
public class DefaultMenuDealController : AdminControllerBase
{
    public DefaultMenuDealFacade DefaultMenuDealFacade =>
        StaticUtility.Kernel.Get<DefaultMenuDealFacade>();

    [HttpGet("list")]
    public RespMessage<MenuDealContainer> GetContainer()
    {
        var container = DefaultMenuDealFacade.GetContainer();
        return RespMessage<MenuDealContainer>.Success(container);
    }

    [HttpPut("update")]
    public ResponseMessage update([FromBody] MenuDealContainer container)
    {
        // Always answers with a true bool message once UpdateContainer returns; nothing from the
        // facade is checked.
        DefaultMenuDealFacade.UpdateContainer(container);
        return ResponseMessage.BoolMessage(true);
    }

}
