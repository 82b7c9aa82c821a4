/*
 * Serves admin endpoints under admin/api/user-group for user groups keyed by group name. Each
 * action calls a setup facade from the Ninject kernel. Listing returns brief DTOs, while GetOne
 * returns the full UserGroupDTO.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

[Route("admin/api/user-group")]
[ApiController]
[AllowAnonymous]
public class UserGroupController:AdminControllerBase
{
    public  UserGroupSetupFacade UserGroupSetupFacade=>StaticUtility.Kernel.Get<UserGroupSetupFacade>();
     
     
    [HttpGet]
    public RespMessage<IEnumerable<UserGroupBriefDTO>> List()
    {
      var outDTOs=  UserGroupSetupFacade.ListGroupNames();
        return RespMessage<IEnumerable<UserGroupBriefDTO>>.Success(outDTOs);
    }
    [HttpGet("{groupName}")]
    public RespMessage<UserGroupDTO> GetOne(string groupName)
    {
      var outDTO=  UserGroupSetupFacade.GetUserGroup(groupName);
        return RespMessage<UserGroupDTO>.Success(outDTO);
    }

    [HttpPost]
    public ResponseMessage AddOne([FromBody] UserGroupReq setupDTO)
    {
        var outDTO=  UserGroupSetupFacade.AddUserGroup(setupDTO);
        return ResponseMessage.BoolMessage(outDTO);
    }
    [HttpPut("{groupName}")]
    public ResponseMessage UpdateOne(string groupName, [FromBody] UserGroupReq setupDTO)
    {
       // The group name comes from the route and goes first, followed by the request body, the
       // same order as the user-access controller.
       var outDTO= UserGroupSetupFacade.UpdateUserGroup(groupName, setupDTO) ; 
       return ResponseMessage.BoolMessage(outDTO);
    }

    [HttpDelete("{groupName}")]
    public ResponseMessage DeleteOne(string groupName)
    {
       // Deletion is by group name alone, and the facade's result is reported through BoolMessage.
       var outDTO= UserGroupSetupFacade.DeleteUserGroup(groupName) ; 
       return ResponseMessage.BoolMessage(outDTO);
    }
}
