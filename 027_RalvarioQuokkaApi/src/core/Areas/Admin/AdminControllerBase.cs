using Microsoft.AspNetCore.Mvc;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

[ApiExplorerSettings(GroupName = "admin")]
public class AdminControllerBase : ControllerBase
{

}
