/*
 * Serves cash declaration (清点) records under api/declaration through CashDeclarationFacade,
 * resolved from the Ninject kernel on each use. The facade returns plain values, and each action
 * wraps them itself. Reads and adds are always wrapped in RespMessage.Success, and the edit's bool
 * becomes a ResponseMessage through BoolMessage. GET {id} and POST query share the method name
 * GetCashDeclaration but differ in verb and path.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Api.Controllers;

/// <summary>
/// 清点接口
/// </summary>
[Route("api/declaration")]
[ApiController]
[AllowAnonymous]
public class DeclarationController : AbstractController
{
    private CashDeclarationFacade CashDeclarationFacade => StaticUtility.Kernel.Get<CashDeclarationFacade>();

    /// <summary>
    /// 获取清点详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet("{id}")]
    public RespMessage<CashDeclarationDetailDTO> GetCashDeclaration(int id)
    {
        // id comes from the path. Whatever the facade returns, null included, is wrapped as
        // Success, so this action never builds a not-found response itself.
        CashDeclarationDetailDTO cashDeclaration = CashDeclarationFacade.GetCashDeclaration(id);
        return RespMessage<CashDeclarationDetailDTO>.Success(cashDeclaration);
    }

    /// <summary>
    /// 获取机台上次开启的清点
    /// </summary>
    /// <param name="machineId"></param>
    /// <returns></returns>
    [HttpGet("openning")]
    public RespMessage<CashDeclarationOpenningDTO> GetCurrentOpenningDeclaration(string machineId)
    {
        // The current local time is passed for both time arguments, so the facade receives a
        // single instant rather than a span.
        CashDeclarationOpenningDTO cashDeclaration = CashDeclarationFacade.GetLastOpenningDeclaration(machineId, DateUtils.LocalTime, DateUtils.LocalTime);
        return RespMessage<CashDeclarationOpenningDTO>.Success(cashDeclaration);
    }

    /// <summary>
    /// 获取最近的清点是否关闭
    /// </summary>
    /// <param name="MachineId"></param>
    /// <returns></returns>
    [HttpGet("isLastDeclarationClose")]
    public RespMessage<bool> IsLastDeclarationClose(string MachineId)
    {
        // Query-string binding ignores case, so callers may send machineId or MachineId.
        var result = CashDeclarationFacade.IsLastDeclarationClose(MachineId);
        return RespMessage<bool>.Success(result);
    }

    /// <summary>
    /// 查询清点记录 同单据
    /// </summary>
    /// <param name="qc"></param>
    /// <returns></returns>
    [HttpPost("query")]
    public RespMessage<IEnumerable<CashDeclarationDTO>> GetCashDeclaration([FromBody] CashDeclarationQc qc)
    {
        // The filter criteria come from the JSON body, and the result list is wrapped as Success
        // whether or not it is empty.
        IEnumerable<CashDeclarationDTO> cashDeclarations = CashDeclarationFacade.QueryCashDeclaration(qc);
        return RespMessage<IEnumerable<CashDeclarationDTO>>.Success(cashDeclarations);
    }


    /// <summary>
    /// 添加清点
    /// </summary>
    /// <param name="cashDeclaration"></param>
    /// <returns></returns>
    [HttpPost]
    public RespMessage<DeclarationAddedResp> AddCashDeclaration([FromBody] CashDeclarationReq cashDeclaration)
    {
        // The DeclarationAddedResp from the facade is returned inside Success with no checks here.
        var result = CashDeclarationFacade.AddCashDeclaration(cashDeclaration);
        return RespMessage<DeclarationAddedResp>.Success(result);
    }

    /// <summary>
    /// 编辑及提交清点
    /// </summary>
    /// <param name="id"></param>
    /// <param name="cashDeclaration"></param>
    /// <returns></returns>
    [HttpPut("{id}")]
    public ResponseMessage EditCashDeclaration(int id, [FromBody] CashDeclarationReq cashDeclaration)
    {
        // id comes from the path and the declaration from the body. BoolMessage turns the facade's
        // true or false into the response.
        var result = CashDeclarationFacade.EditCashDeclaration(id, cashDeclaration);
        return ResponseMessage.BoolMessage(result);
    }
}
