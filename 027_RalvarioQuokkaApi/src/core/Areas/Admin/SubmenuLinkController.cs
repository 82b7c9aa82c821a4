/*
 * Serves submenu-link records keyed by item code: lists by group or in full, reads one head or its
 * division detail, and adds or updates a head. Each action makes one call to
 * SubmenuLinkSetupFacade and wraps the result in the shared response envelopes.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Infrastructure.Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Ninject;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

[Route("admin/api/sub-menu-link")]
[ApiController]
[AllowAnonymous]
public class SubmenuLinkController : AdminControllerBase
{

    public SubmenuLinkSetupFacade SubmenuLinkSetupFacade =>
        StaticUtility.Kernel.Get<SubmenuLinkSetupFacade>();

    //主选单  子分类链接 列表
    [HttpGet("group-subcategory/{groupCode}")]
    public RespMessage<IEnumerable<SubmenuLinkHeadDTO>> ListGroupSubmenuLink(string groupCode)
    {

        // The second argument is fixed at true for this endpoint; its effect is decided inside the
        // facade.
        var resultIs = SubmenuLinkSetupFacade.ListGroupSubmenuLinkHead(groupCode, true);

        return RespMessage<IEnumerable<SubmenuLinkHeadDTO>>.Success(resultIs);

    }

    // 子分类链接  product 详情
    [HttpGet("sub-division/{itemCode}")]
    public RespMessage<SubmenuLinkHeadDivisionDTO> GetSubmenuLinkDivision(string itemCode)
    {

        var resultIs = SubmenuLinkSetupFacade.GetSubmenuLinkDivision(itemCode);

        return RespMessage<SubmenuLinkHeadDivisionDTO>.Success(resultIs);
    }

    // 子分类链接 详情
    [HttpGet("{itemCode}")]
    public RespMessage<SubmenuLinkHeadDTO> GetSubmenuLinkHead(string itemCode)
    {
        var resultIs = SubmenuLinkSetupFacade.GetSubmenuLinkHead(itemCode);

        return RespMessage<SubmenuLinkHeadDTO>.Success(resultIs);
    }

    [HttpPost]
    public ResponseMessage AddOne([FromBody] SubmenuLinkHeadDTO setupDTO)
    {
        // The item code is taken from the request body here, since the POST route carries none.
        var result = SubmenuLinkSetupFacade.AddSubmenuLink(setupDTO);

        return ResponseMessage.BoolMessage(result);
    }

    [HttpPut("{itemCode}")]
    public ResponseMessage UpdateOne(string itemCode, [FromBody] SubmenuLinkHeadDTO setupDTO)
    {
        // The route value overwrites any ItemCode in the body, so the URL decides which link is
        // updated; UpdateSubmenuLink gets no separate key.
        setupDTO.ItemCode =itemCode;
        var result = SubmenuLinkSetupFacade.UpdateSubmenuLink(setupDTO);

        return ResponseMessage.BoolMessage(result);
    }

    //所有选单及子分类链接 列表
    [HttpGet("list-all")]
    public RespMessage<IEnumerable<SubmenuLinkHeadDTO>> ListAllSubmenuLink()
    {

        var resultIs = SubmenuLinkSetupFacade.ListAllSubmenuLink();

        return RespMessage<IEnumerable<SubmenuLinkHeadDTO>>.Success(resultIs);

    }
}
