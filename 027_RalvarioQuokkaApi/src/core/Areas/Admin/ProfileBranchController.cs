/*
 * Serves the admin endpoints under admin/api/profile-branch, which read and update a single branch
 * profile without any id. Both actions go through the generic ProfilePatialSetupFacade closed over
 * ProfileBranchDTO, fetched from the static kernel on each access.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/profile-branch")]
    [ApiController]
    [AllowAnonymous]
    public class ProfileBranchController : AdminControllerBase
    {
        public ProfilePatialSetupFacade<ProfileBranchDTO> ProfilePatialSetupFacade => StaticUtility.Kernel.Get<ProfilePatialSetupFacade<ProfileBranchDTO>>();

        [HttpGet]
        public RespMessage<ProfileBranchDTO> GetOne()
        {
            var one = ProfilePatialSetupFacade.GetOne();
            return RespMessage<ProfileBranchDTO>.Success(one);
        }

        [HttpPut]
        public ResponseMessage UpdateOne([FromBody] ProfileBranchDTO setupDTO)
        {
            // No key reaches the facade, so UpdateOne works on the same single profile that GetOne
            // returns, and its boolean becomes the response.
            var res = ProfilePatialSetupFacade.UpdateOne(setupDTO);
            return ResponseMessage.BoolMessage(res);
        }
    }
}
