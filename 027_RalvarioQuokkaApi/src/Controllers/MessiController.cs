/*
 * Exposes anonymous endpoints under api/messi to search records, count matches, add a record and
 * change a record's read flag. Each one delegates to MessiFacade and wraps the result in a success
 * or boolean response. Routes are set per action rather than through [action], so Add is POST
 * api/messi and the read-flag update is PUT api/messi/{buzId}.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Data;

namespace Ralvario.Quokka.Api.Controllers;

[Route("api/messi")]
[ApiController]
[AllowAnonymous]
public class MessiController : AbstractController
{
    public MessiFacade MessiFacade => StaticUtility.Kernel.Get<MessiFacade>();

    [HttpPost("search")]
    public RespMessage<IEnumerable<MessiDTO>> Search([FromBody] MessiQuery query)
    {
        var d =MessiFacade.Search(query);
        return RespMessage<IEnumerable<MessiDTO>>.Success(d);
    }
    [HttpPost("search-count")]
    public RespMessage<MessiNumberDTO> SearchCount(MessiQuery query)
    {
        var d =MessiFacade.SearchCount(query);
        return RespMessage<MessiNumberDTO>.Success(d);
    }
    [HttpPost]
    public ResponseMessage Add([FromBody]MessiCreateCmd cmd)
    { 
        var i = MessiFacade.Add(cmd);
        return ResponseMessage.BoolMessage(i);
    }

    [HttpPut("{buzId}")]
    public ResponseMessage UpdateReadFlag([FromRoute] long buzId, [FromBody] MessiReadFlagChangeCmd cmd)
    {
        var i = MessiFacade.UpdateReadFlag(buzId, cmd);
        return ResponseMessage.BoolMessage(i);
    }
}
