/*
 * Serves admin endpoints under admin/api/table-set for tables and their floor layout. Single
 * tables are listed, fetched, added, updated and deleted by table number through a setup facade
 * from the Ninject kernel. Two bulk PUT actions save layout positions and table aspects in one
 * call. These bulk actions report success whenever the facade returns without throwing.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

[Route("admin/api/table-set")]
[ApiController]
[AllowAnonymous]
public class TableSetController:AdminControllerBase
{
    public  TableSetSetupFacade TableSetSetupFacade=>StaticUtility.Kernel.Get<TableSetSetupFacade>();

    /// <summary>
    /// The literal "layout" outranks "{tableNo}", so GET layout reaches this action instead of
    /// GetOne.
    /// </summary>
    [HttpGet("layout")]
    public RespMessage<IEnumerable<TablePageLayoutDTO>> ListLayOut()
    {
        var outDTOs = TableSetSetupFacade.ListTableInfo();
        return RespMessage<IEnumerable<TablePageLayoutDTO>>.Success(outDTOs);
    }
    /// <summary>
    /// SaveTableLayouts returns nothing here, so the response is always true. Only an exception
    /// from the facade yields any other outcome.
    /// </summary>
    [HttpPut("layout-list")]
    public ResponseMessage UpdateLayouts([FromBody] IList<TableLayoutPositionDTO> tableLayoutPostions)
    {
        TableSetSetupFacade.SaveTableLayouts(tableLayoutPostions);
        return ResponseMessage.BoolMessage(true);
    }
    [HttpGet]
    public RespMessage<IEnumerable<TableSetDTO>> List()
    {
      var outDTOs=  TableSetSetupFacade.List();
        return RespMessage<IEnumerable<TableSetDTO>>.Success(outDTOs);
    }
    [HttpGet("{tableNo}")]
    public RespMessage<TableSetDTO> GetOne(string tableNo)
    {
      var outDTO=  TableSetSetupFacade.Get(tableNo);
        return RespMessage<TableSetDTO>.Success(outDTO);
    }

    [HttpPost]
    public ResponseMessage AddOne([FromBody] TableSetDTO setupDTO)
    {
        var outDTO=  TableSetSetupFacade.Add(setupDTO);
        return ResponseMessage.BoolMessage(outDTO);
    }
    /// <summary>
    /// tableNo from the route is passed after the body DTO, the same order as the table-page
    /// controller.
    /// </summary>
    [HttpPut("{tableNo}")]
    public ResponseMessage UpdateOne(string tableNo, [FromBody] TableSetDTO setupDTO)
    {
       var outDTO= TableSetSetupFacade.Update(setupDTO, tableNo) ; 
       return ResponseMessage.BoolMessage(outDTO);
    }

    /// <summary>
    /// Like UpdateLayouts, this reports true once the facade returns. The literal "batch-aspect"
    /// outranks the "{tableNo}" PUT route.
    /// </summary>
    [HttpPut("batch-aspect")]
    public ResponseMessage ChangeBatch([FromBody] IList<TableAspectDTO> tableAspects)
    {
        TableSetSetupFacade.BatchSaveTableAspect(tableAspects);
        return ResponseMessage.BoolMessage(true);
    }

    [HttpDelete("{tableNo}")]
    public ResponseMessage DeleteOne(string tableNo)
    {
       var outDTO= TableSetSetupFacade.Delete(tableNo) ; 
       return ResponseMessage.BoolMessage(outDTO);
    }
}
