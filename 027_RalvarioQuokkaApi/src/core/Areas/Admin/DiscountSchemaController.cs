/*
 * Exposes discount schema setup under admin/api/discountschema in the same shape as course setup:
 * list, get, add, update and delete by schema code. Each action resolves DiscountSchemaSetupFacade
 * from the kernel and wraps its result. Lookups return the DTO inside RespMessage, and writes map
 * the facade's boolean through ResponseMessage.BoolMessage. Requests are admitted without
 * authentication.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

/// <summary>
/// 优惠方案设置
/// </summary>
[Route("admin/api/discountschema")]
[ApiController]
[AllowAnonymous]
public class DiscountSchemaController : AdminControllerBase
{
    /// <summary>
    /// Evaluated each time it is read, so every action gets the facade as the container resolves it
    /// at that moment.
    /// </summary>
    public DiscountSchemaSetupFacade DiscountSchemaSetupFacade => StaticUtility.Kernel.Get<DiscountSchemaSetupFacade>();

    [HttpGet]
    public RespMessage<IEnumerable<DiscountSchemaDTO>> List()
    {
        var list = DiscountSchemaSetupFacade.List();
        return RespMessage<IEnumerable<DiscountSchemaDTO>>.Success(list);
    }

    [HttpGet("{schemaCode}")]
    public RespMessage<DiscountSchemaDTO> GetOne(string schemaCode)
    {
        var item = DiscountSchemaSetupFacade.Get(schemaCode);
        return RespMessage<DiscountSchemaDTO>.Success(item);
    }

    [HttpPost]
    public ResponseMessage AddOne([FromBody] DiscountSchemaDTO setupDTO)
    {
        var result = DiscountSchemaSetupFacade.Add(setupDTO);
        return ResponseMessage.BoolMessage(result);
    }

    [HttpPut("{schemaCode}")]
    public ResponseMessage UpdateOne(string schemaCode, [FromBody] DiscountSchemaDTO setupDTO)
    {
        // The body comes first and the route code second, so PUT admin/api/discountschema/S9
        // becomes Update(body, "S9").
        var result = DiscountSchemaSetupFacade.Update(setupDTO, schemaCode);
        return ResponseMessage.BoolMessage(result);
    }

    [HttpDelete("{schemaCode}")]
    public ResponseMessage DeleteOne(string schemaCode)
    {
        var result = DiscountSchemaSetupFacade.Delete(schemaCode);
        return ResponseMessage.BoolMessage(result);
    }
}
