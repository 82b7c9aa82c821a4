/*
 * Exposes a GET and a PUT endpoint for self-service settings through SelfServiceFacade. Reads
 * return a SelfSettingDTO, but updates accept a separate SelfSettingReq request type, so the two
 * shapes can differ.
 */
using Microsoft.AspNetCore.Mvc;
using Ralvario.Quokka.Admin.Facade;
using Microsoft.AspNetCore.Authorization;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.Utilities;
using Ninject;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

[Route("admin/api/self")]
[ApiController]
[AllowAnonymous]
public class SelfServiceController : AdminControllerBase
{
    /// <summary>
    /// The static kernel is asked on each access; the property is private, unlike the public
    /// facades on the other controllers.
    /// </summary>
    private SelfServiceFacade SelfServiceFacade
        => StaticUtility.Kernel.Get<SelfServiceFacade>();

    [HttpGet]
    public RespMessage<SelfSettingDTO> GetOne()
    {

        SelfSettingDTO setting = SelfServiceFacade.GetOne();

        return RespMessage<SelfSettingDTO>.Success(setting);
    }

    [HttpPut]
    public ResponseMessage UpdateOne(
    [FromBody] SelfSettingReq selfReq
    )
    {

        // The facade's result decides the boolean response.
        var result = SelfServiceFacade.UpdateOne(selfReq);

        return ResponseMessage.BoolMessage(result);
    }


}
