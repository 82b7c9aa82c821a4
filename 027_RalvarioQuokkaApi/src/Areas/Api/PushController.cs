/*
 * Lets clients page through push-processing records and trigger a re-push. Both calls go to the
 * push process service, which is resolved from the kernel on each access.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.DataSync.Service;
using Ralvario.Quokka.Order.Service.Domain.Dtos.PushCenter;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Api.Areas.Api;

[Route("api/push/[action]")]
[ApiController]
[AllowAnonymous]
public class PushController : AbstractController
{


    private IPushProcessService PushProcessService =>
         StaticUtility.Kernel.Get<IPushProcessService>();


    [HttpGet]
    [ActionName("record-list")]
    public RespMessage<PushProcessRecordDTO> GetRecords(int pageNo=1, int pageSize=50)
    {
        var result = PushProcessService.GetRecords(pageNo, pageSize);

        return RespMessage<PushProcessRecordDTO>.Success(result);
    }

    [HttpPost]
    [ActionName("re-push")]
    public RespMessage<bool> RePush()
    {
       return PushProcessService.RePush();
    }


}
