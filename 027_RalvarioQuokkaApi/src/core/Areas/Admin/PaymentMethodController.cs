/*
 * Serves admin/api/payment-method with list, get, add, update, delete and reorder endpoints. Each
 * endpoint forwards to PaymentMethodSetupFacade, resolved from the Ninject kernel on every
 * property read, and wraps the result in RespMessage or ResponseMessage. The update endpoint
 * clears XeroAccountId from the request before the facade sees it.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

[Route("admin/api/payment-method")]
[ApiController]
[AllowAnonymous]
public class PaymentMethodController: AdminControllerBase
{
    public PaymentMethodSetupFacade PaymentMethodSetupFacade => Kernel.Get<PaymentMethodSetupFacade>();


    /// <summary>
    /// 获取
    /// </summary>
    /// <returns></returns>
    [HttpGet]
    public RespMessage<IEnumerable<PaymentMethodDTO>> List()
    {
        var list = PaymentMethodSetupFacade.List();
        return RespMessage<IEnumerable<PaymentMethodDTO>>.Success(list);
    }
    
     /// <summary>
    /// 获取
    /// </summary>
    /// <returns></returns>
    [HttpGet("{code}")]
    public RespMessage<PaymentMethodDTO> GetOne(string code)
    {
        // The facade result is wrapped in Success without a check, so the response for an unknown
        // code depends only on what Get returns.
        var data = PaymentMethodSetupFacade.Get(code);
        return RespMessage<PaymentMethodDTO>.Success(data);
    }
    
    [HttpPost]
    public ResponseMessage AddOne([FromBody] PaymentMethodDTO setupDTO)
    {
       var success =  PaymentMethodSetupFacade.Add(setupDTO);
        return ResponseMessage.BoolMessage(success);
    }
    
    [HttpPut("{code}")]
    public ResponseMessage UpdateOne(string code, [FromBody] PaymentMethodDTO setupDTO)
    {
        // Both conditions guard the assignment: a null body or an id that is already null passes
        // through untouched, while any client-sent XeroAccountId is dropped before Update.
        if (setupDTO != null && setupDTO.XeroAccountId !=null)
        {
            // 这个值不允许前端修改
            setupDTO.XeroAccountId = null;
        }
        var success = PaymentMethodSetupFacade.Update(setupDTO, code);
        return ResponseMessage.BoolMessage(success);
    }

    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    [HttpDelete("{code}")]
    public ResponseMessage DeleteOne(string code)
    {
        // The boolean from Delete alone decides the success flag.
        var success = PaymentMethodSetupFacade.Delete(code);
        return ResponseMessage.BoolMessage(success);
    }
    
    /// <summary>
    /// 保存支付方式排序
    /// </summary>
    /// <param name="req"></param>
    /// <returns></returns>
    [HttpPut("arrange")]
    public ResponseMessage RefreshArrange([FromBody] IEnumerable<ArrangeItemDTO> req)
    {
        // The literal arrange segment outranks {code} for PUT; the facade's outcome is not
        // checked, so success is reported unless the call throws.
        PaymentMethodSetupFacade.RefreshArrange(req);
        return ResponseMessage.BoolMessage(true);
    }
    
    

}
