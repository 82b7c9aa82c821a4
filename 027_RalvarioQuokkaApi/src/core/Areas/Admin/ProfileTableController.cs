/*
 * Exposes one GET and one PUT endpoint for a single table-settings record. Both delegate to the
 * generic partial-setup facade typed on ProfileTableDTO, and results are wrapped in the shared
 * response envelopes.
 */
using Microsoft.AspNetCore.Mvc;
using Ralvario.Quokka.Admin.Facade;
using Microsoft.AspNetCore.Authorization;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ninject;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/profile-table")]
    [ApiController]
    [AllowAnonymous]
    public class ProfileTableController : AdminControllerBase
    {

        /// <summary>
        /// The static kernel is asked on each access, so every request resolves the facade again.
        /// </summary>
        public ProfilePatialSetupFacade<ProfileTableDTO> ProfilePatialSetupFacade
            => StaticUtility.Kernel.Get<ProfilePatialSetupFacade<ProfileTableDTO>>();

        [HttpGet]
        public RespMessage<ProfileTableDTO> GetOne()
        {


            var table = ProfilePatialSetupFacade.GetOne();
            return RespMessage<ProfileTableDTO>.Success(table);
        }


        [HttpPut]
        public ResponseMessage UpdateOne(
        [FromBody] ProfileTableDTO setupDTO
        )
        {

            var result = ProfilePatialSetupFacade.UpdateOne(setupDTO);

            return ResponseMessage.BoolMessage(result);
        }

    }
}
