/*
 * Serves admin endpoints under admin/api/user-access that manage staff access records keyed by
 * staff name. Each action calls a setup facade from the Ninject kernel. The list action returns
 * brief DTOs, while GetOne returns the full UserAccessDTO. A separate endpoint lists the available
 * access rights.
 */
using System.Collections;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

[Route("admin/api/user-access")]
[ApiController]
[AllowAnonymous]
public class UserAccessController:AdminControllerBase
{
    public  UserAccessSetupFacade UserAccessSetupFacade=>StaticUtility.Kernel.Get<UserAccessSetupFacade>();

    /// <summary>
    /// The literal "access-rights" outranks "{staffName}", so a staff member with that name cannot
    /// be fetched through GetOne.
    /// </summary>
    [HttpGet("access-rights")]
    public RespMessage<IEnumerable<AccessRightDTO>> ListRights()
    {
        var outDTOs = UserAccessSetupFacade.ListAccessRights();
        return RespMessage<IEnumerable<AccessRightDTO>>.Success(outDTOs);
    }

    [HttpGet]
    public RespMessage<IEnumerable<UserAccessBriefDTO>> List()
    {
      var outDTOs=  UserAccessSetupFacade.ListUserAccessBrief();
        return RespMessage<IEnumerable<UserAccessBriefDTO>>.Success(outDTOs);
    }
    [HttpGet("{staffName}")]
    public RespMessage<UserAccessDTO> GetOne(string staffName)
    {
      var outDTO=  UserAccessSetupFacade.GetUserAccess(staffName);
        return RespMessage<UserAccessDTO>.Success(outDTO);
    }

    /// <summary>
    /// Add takes only the request body, with no route key.
    /// </summary>
    [HttpPost]
    public ResponseMessage AddOne([FromBody] UserAccessReq setupDTO)
    {
        var outDTO=  UserAccessSetupFacade.AddUserAccess(setupDTO);
        return ResponseMessage.BoolMessage(outDTO);
    }
    [HttpPut("{staffName}")]
    public ResponseMessage UpdateOne(string staffName, [FromBody] UserAccessReq setupDTO)
    {
       // This facade takes the staff name first and the request second, the reverse of the table
       // and parameter controllers.
       var outDTO= UserAccessSetupFacade.UpdateUserAccess(staffName, setupDTO) ; 
       return ResponseMessage.BoolMessage(outDTO);
    }

    [HttpDelete("{staffName}")]
    public ResponseMessage DeleteOne(string staffName)
    {
       var outDTO= UserAccessSetupFacade.DeleteUserAccess(staffName) ; 
       return ResponseMessage.BoolMessage(outDTO);
    }
}
