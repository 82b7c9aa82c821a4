/*
 * Endpoints under api/taking for taking records. They query a filtered list, build a record from
 * business data, add a record, load one record by batch id and print a batch on a given machine.
 * Each call goes straight to the taking handler, which is resolved from the kernel. Its result is
 * wrapped in a success message, or in a bool message for printing.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Handler;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;

namespace Ralvario.Quokka.Api.Areas.Api;

[Route("api/taking")]
[ApiController]
[AllowAnonymous]
public class TakingController : AbstractController
{


    private TakingHandler takingHandler =>
        StaticUtility.Kernel.Get<TakingHandler>();



    [HttpPost("list")]
    public RespMessage<IList<TakingRecordDTO>> GetTakingRecordList([FromBody] TakingRecordQC qc)
    {
        var data = takingHandler.QueryTakingRecords(qc);

        return RespMessage<IList<TakingRecordDTO>>.Success(data);
    }

    [HttpGet("buzData")]
    public RespMessage<TakingRecordDTO> GetTakingFromBuz()
    {
        var data = takingHandler.GetTakingFromBuz();

        return RespMessage<TakingRecordDTO>.Success(data);
    }

    [HttpPost("add")]
    public RespMessage<TakingRecordDTO> AddTaking([FromBody] TakingRecordReq req)
    {
        var data = takingHandler.addTakingRecord(req);
        return RespMessage<TakingRecordDTO>.Success(data);
    }

    [HttpGet("record")]
    public RespMessage<TakingRecordDTO?> GetRecordInfo(int batchID)
    {
        var data = takingHandler.GetRecordByBatchID(batchID);
        return RespMessage<TakingRecordDTO?>.Success(data);
    }

    [HttpGet("print")]
    public ResponseMessage PrintRecord(int batchID, string machineID)
    {
        // The handler's boolean print result becomes the response's bool message.
        var data = takingHandler.PrintRecord(batchID, machineID);
        return ResponseMessage.BoolMessage(data);
    }

}
