using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Api.core.Areas.Admin;

/// <summary>
/// Puts every derived controller in the "admin" API explorer group, so they are listed apart from
/// the public API.
/// </summary>
[ApiExplorerSettings(GroupName = "admin")]
public class AdminControllerBase : ControllerBase
{
    /// <summary>
    /// The server's container, where the admin controllers get their facades.
    /// </summary>
    protected static StandardKernel Kernel => StaticUtility.Kernel;
}
