/*
 * CRUD endpoints for menu group time setups under admin/api/menu-group-times, keyed by a string
 * business id in the route. Reads return the facade's DTOs inside success messages. Add, update
 * and delete turn the facade's boolean result into a bool message, so a false result still reaches
 * the caller as a normal response.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Ninject;
using Ralvario.Quokka.Api.core.Areas.Admin;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Api.Areas.Admin;

[Route("admin/api/menu-group-times")]
[ApiController]
[AllowAnonymous]
public class MenuGroupTimesController : AdminControllerBase
{
    public MenuGroupTimesSetupFacade MenuGroupTimesSetupFacade =>
        StaticUtility.Kernel.Get<MenuGroupTimesSetupFacade>();

    [HttpGet]
    public RespMessage<IEnumerable<MenuGroupTimesDTO>> List()
    {
        var list = MenuGroupTimesSetupFacade.List();

        return RespMessage<IEnumerable<MenuGroupTimesDTO>>.Success(list);
    }

    [HttpGet("{buzId}")]
    public RespMessage<MenuGroupTimesDTO?> GetOne(string buzId)
    {
        // The result type is nullable, and a null is sent as success data, not as an error.
        var info = MenuGroupTimesSetupFacade.GetOne(buzId);
        return RespMessage<MenuGroupTimesDTO?>.Success(info);
    }

    [HttpPost]
    public ResponseMessage AddOne([FromBody] MenuGroupTimesDTO setupDTO)
    {
        var isOk = MenuGroupTimesSetupFacade.Add(setupDTO);
        return ResponseMessage.BoolMessage(isOk);
    }

    [HttpPut("{buzId}")]
    public ResponseMessage UpdateOne(string buzId, [FromBody] MenuGroupTimesDTO setupDTO)
    {
        // The route id is passed separately from the body DTO. The third argument is always null
        // from this endpoint.
        var isOk = MenuGroupTimesSetupFacade.Update(setupDTO, buzId, null);
        return ResponseMessage.BoolMessage(isOk);
    }

    [HttpDelete("{buzId}")]
    public ResponseMessage DeleteOne(string buzId)
    {
        // Passes the same null third argument as UpdateOne.
        var isOk = MenuGroupTimesSetupFacade.Delete(buzId, null);
        return ResponseMessage.BoolMessage(isOk);
    }
}
