/*
 * Provides create, read, update and delete endpoints for sub item groups, keyed in the route by
 * subGroupCode. A separate "refer" listing returns a lighter reference DTO. Each action makes one
 * call to SubItemGroupSetupFacade and wraps its result in the shared response envelopes. Writes
 * return only a boolean outcome, and reads return the data wrapped as a success.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using Ralvario.Quokka.Admin.Facade;
using Microsoft.AspNetCore.Authorization;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ninject;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

[Route("admin/api/sub-item-group")]
[ApiController]
[AllowAnonymous]
public class SubItemGroupController : AdminControllerBase
{

    public SubItemGroupSetupFacade SubItemGroupSetupFacade =>
      StaticUtility.Kernel.Get<SubItemGroupSetupFacade>();

    /// <summary>
    /// The literal "refer" segment is matched before the "{subGroupCode}" template, so a GET on
    /// ".../refer" returns the reference list, not a group with that code.
    /// </summary>
    [HttpGet("refer")]
    public RespMessage<IEnumerable<SubItemGroupReferDTO>> ListRefer()
    {

        var data = SubItemGroupSetupFacade.ListRefer();

        return RespMessage<IEnumerable<SubItemGroupReferDTO>>.Success(data);

    }

    [HttpGet]
    public RespMessage<IEnumerable<SubItemGroupDTO>> List()
    {

        var data = SubItemGroupSetupFacade.List();

        return RespMessage<IEnumerable<SubItemGroupDTO>>.Success(data);

    }


    [HttpGet("{subGroupCode}")]
    public RespMessage<SubItemGroupDTO> GetOne(string subGroupCode)
    {

        // The result is wrapped as a success even if the facade finds no group for the code.
        var data = SubItemGroupSetupFacade.Get(subGroupCode);


        return RespMessage<SubItemGroupDTO>.Success(data);

    }

    [HttpPost]
    public ResponseMessage AddOne(
        [FromBody] SubItemGroupDTO setupDTO
    )
    {

        var result = SubItemGroupSetupFacade.Add(setupDTO);

        return ResponseMessage.BoolMessage(result);
    }

    [HttpPut("{subGroupCode}")]
    public ResponseMessage UpdateOne(
        string subGroupCode,
        [FromBody] SubItemGroupDTO setupDTO
    )
    {

        // The route code is passed as a separate key from the body, so the facade decides which
        // group to update.
        var result = SubItemGroupSetupFacade.Update(setupDTO, subGroupCode);

        return ResponseMessage.BoolMessage(result);
    }


    [HttpDelete("{subGroupCode}")]
    public ResponseMessage DeleteOne(
        string subGroupCode
    )
    {

        // Deletion goes through a dedicated facade method rather than a generic delete.
        var result = SubItemGroupSetupFacade.DeleteSubItemGroup(subGroupCode);

        return ResponseMessage.BoolMessage(result);
    }
}
