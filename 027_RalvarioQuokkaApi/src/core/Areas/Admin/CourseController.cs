/*
 * Exposes course setup over HTTP under admin/api/course. Each action resolves CourseSetupFacade
 * from the shared Ninject kernel, passes on its route or body values, and wraps the result. Reads
 * return the DTO inside RespMessage, and writes turn the facade's boolean into a ResponseMessage.
 * No authentication is required, because the class carries AllowAnonymous.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

/// <summary>
/// 菜单课程设置
/// </summary>
[Route("admin/api/course")]
[ApiController]
[AllowAnonymous]
public class CourseController : AdminControllerBase
{
    /// <summary>
    /// Resolved from the kernel every time it is read rather than held in a field, so each action
    /// asks the container again.
    /// </summary>
    public CourseSetupFacade CourseSetupFacade => StaticUtility.Kernel.Get<CourseSetupFacade>();
    [HttpGet]
    public RespMessage<IEnumerable<CourseDTO>> List()
    {
        var list = CourseSetupFacade.List();
        return RespMessage<IEnumerable<CourseDTO>>.Success(list);
    }

    [HttpGet("{courseCode}")]
    public RespMessage<CourseDTO> GetOne(string courseCode)
    {
        var item = CourseSetupFacade.Get(courseCode);
        return RespMessage<CourseDTO>.Success(item);
    }

    [HttpPost]
    public ResponseMessage AddOne([FromBody] CourseDTO setupDTO)
    {
        var result = CourseSetupFacade.Add(setupDTO);
        return ResponseMessage.BoolMessage(result);
    }

    [HttpPut("{courseCode}")]
    public ResponseMessage UpdateOne(string courseCode, [FromBody] CourseDTO setupDTO)
    {
        // The facade takes the body first and the route code second, so PUT admin/api/course/A1
        // calls Update(body, "A1").
        var result = CourseSetupFacade.Update(setupDTO, courseCode);
        return ResponseMessage.BoolMessage(result);
    }

    [HttpDelete("{courseCode}")]
    public ResponseMessage DeleteOne(string courseCode)
    {
        var result = CourseSetupFacade.Delete(courseCode);
        return ResponseMessage.BoolMessage(result);
    }

    [HttpPut("arrange")]
    public ResponseMessage RefreshArrange([FromBody] IEnumerable<ArrangeItemDTO> req)
    {
        // The reply is built from a fixed true, so it reports success whenever the facade returns
        // without throwing.
        CourseSetupFacade.RefreshArrange(req);
        return ResponseMessage.BoolMessage(true);
    }
}
