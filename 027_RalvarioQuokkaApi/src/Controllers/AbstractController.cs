/*
 * Empty base class for the API controllers below; it sets the "app" API explorer group name.
 */
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Api.Controllers
{
    [ApiExplorerSettings(GroupName = "app")]
    public class AbstractController : ControllerBase
    {
    }
}
