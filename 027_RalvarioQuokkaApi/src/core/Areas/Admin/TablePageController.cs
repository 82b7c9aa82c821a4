/*
 * Serves admin create, read, update and delete endpoints for table pages under
 * admin/api/table-page. Each action delegates to a setup facade resolved from the Ninject kernel.
 * Reads wrap results in RespMessage.Success, and writes wrap them in ResponseMessage.BoolMessage.
 * A separate "refer" action returns a reference list of TablePageReferDTO.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

[Route("admin/api/table-page")]
[ApiController]
[AllowAnonymous]
public class TablePageController:AdminControllerBase
{
    public  TablePageSetupFacade TablePageSetupFacade=>StaticUtility.Kernel.Get<TablePageSetupFacade>();
     
    /// <summary>
    /// The literal "refer" outranks "{pageNo}", so a GET for refer always lands here. A page whose
    /// number is "refer" cannot be fetched through GetOne.
    /// </summary>
    [HttpGet("refer")]
    public RespMessage<IEnumerable<TablePageReferDTO>> ListRefer()
    {
      var outDTOs=  TablePageSetupFacade.ListRefer();
        return RespMessage<IEnumerable<TablePageReferDTO>>.Success(outDTOs);
    }
    [HttpGet]
    public RespMessage<IEnumerable<TablePageDTO>> List()
    {
      var outDTOs=  TablePageSetupFacade.List();
        return RespMessage<IEnumerable<TablePageDTO>>.Success(outDTOs);
    }
    /// <summary>
    /// pageNo is taken as a string from the route; the same key identifies the page for Update and
    /// Delete.
    /// </summary>
    [HttpGet("{pageNo}")]
    public RespMessage<TablePageDTO> GetOne(string pageNo)
    {
      var outDTO=  TablePageSetupFacade.Get(pageNo);
        return RespMessage<TablePageDTO>.Success(outDTO);
    }

    [HttpPost]
    public ResponseMessage AddOne([FromBody] TablePageDTO setupDTO)
    {
        var outDTO=  TablePageSetupFacade.Add(setupDTO);
        return ResponseMessage.BoolMessage(outDTO);
    }
    [HttpPut("{pageNo}")]
    public ResponseMessage UpdateOne(string pageNo, [FromBody] TablePageDTO setupDTO)
    {
       // The route key travels with the body DTO, DTO first, matching the parameter controller's
       // argument order.
       var outDTO= TablePageSetupFacade.Update(setupDTO, pageNo) ; 
       return ResponseMessage.BoolMessage(outDTO);
    }

    [HttpDelete("{pageNo}")]
    public ResponseMessage DeleteOne(string pageNo)
    {
       var outDTO= TablePageSetupFacade.Delete(pageNo) ; 
       return ResponseMessage.BoolMessage(outDTO);
    }
}
