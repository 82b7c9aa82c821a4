/*
 * Serves staff attendance endpoints under api/attendance, outside the admin area and based on
 * AbstractController. One action records a clock event and the other reports a staff member's
 * current attendance state.
 */
using Microsoft.AspNetCore.Authorization;
using Ralvario.Quokka.Api.Controllers;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Employee;

namespace Ralvario.Quokka.Api.core.Controllers;
[Route("api/attendance")]
[AllowAnonymous]
[ApiController]

public class AttendanceController : AbstractController
{
    public  AttendanceFacade AttendanceFacade=>StaticUtility.Kernel.Get<AttendanceFacade>();

    /// <summary>
    /// The route is "clock" while the action and facade method are named ClockIn. The whole request
    /// body is forwarded unchanged.
    /// </summary>
    [HttpPost("clock")]
    public ResponseMessage ClockIn([FromBody] UserAttendanceReq attendanceReq)
    {
        var result = AttendanceFacade.ClockIn(attendanceReq);
        return ResponseMessage.BoolMessage(result);
    }
    [HttpGet("{staffName}")]
    public ResponseMessage GetUserAttendanceStatus(string staffName)
    {
       var result= AttendanceFacade.GetUserAttendanceStatus(staffName);
       // The declared return type is ResponseMessage, so RespMessage<UserAttendanceStateDTO> must
       // be assignable to it.
       return RespMessage<UserAttendanceStateDTO>.Success(result);
    }
}
