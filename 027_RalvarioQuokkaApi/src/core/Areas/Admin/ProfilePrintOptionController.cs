/*
 * Exposes one GET and one PUT endpoint for a single print-option record. Both delegate to the
 * generic partial-setup facade typed on ProfilePrintOptionDTO, and their results go back in the
 * shared response envelopes.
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
    [Route("admin/api/profile-print-option")]
    [ApiController]
    [AllowAnonymous]
    public class ProfilePrintOptionController : AdminControllerBase
    {

        /// <summary>
        /// The static kernel is asked on each access of this property, so each request resolves the
        /// facade again.
        /// </summary>
        public ProfilePatialSetupFacade<ProfilePrintOptionDTO> ProfilePatialSetupFacade
         => StaticUtility.Kernel.Get<ProfilePatialSetupFacade<ProfilePrintOptionDTO>>();

        [HttpGet]
        public RespMessage<ProfilePrintOptionDTO> GetOne()
        {


            var option = ProfilePatialSetupFacade.GetOne();
            return RespMessage<ProfilePrintOptionDTO>.Success(option);
        }


        [HttpPut]
        public ResponseMessage UpdateOne(
        [FromBody] ProfilePrintOptionDTO setupDTO
        )
        {

            // The whole DTO is passed through, and the facade's result alone decides the boolean
            // response.
            var result = ProfilePatialSetupFacade.UpdateOne(setupDTO);

            return ResponseMessage.BoolMessage(result);
        }

    }
}
