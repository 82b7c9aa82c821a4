/*
 * Exposes one GET and one PUT endpoint that read and replace a single payment-settings record.
 * Both hand the work to a generic partial-setup facade typed on ProfilePaymentDTO. The controller
 * only wraps the facade's output in the shared response envelopes.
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
    [Route("admin/api/profile-payment")]
    [ApiController]
    [AllowAnonymous]
    public class ProfilePaymentController : AdminControllerBase
    {
        /// <summary>
        /// The static kernel is asked on each access of this property, so every call resolves the
        /// facade anew from the container.
        /// </summary>
        public ProfilePatialSetupFacade<ProfilePaymentDTO> ProfilePatialSetupFacade
            => StaticUtility.Kernel.Get<ProfilePatialSetupFacade<ProfilePaymentDTO>>();

        [HttpGet]
        public RespMessage<ProfilePaymentDTO> GetOne()
        {
            ProfilePaymentDTO option = ProfilePatialSetupFacade.GetOne();

            return RespMessage<ProfilePaymentDTO>.Success(option);
        }


        [HttpPut]
        public ResponseMessage UpdateOne(
        [FromBody] ProfilePaymentDTO setupDTO
        )
        {

            // The facade decides success; BoolMessage only turns its result into the response
            // message.
            var result = ProfilePatialSetupFacade.UpdateOne(setupDTO);

            return ResponseMessage.BoolMessage(result);
        }
    }
}
