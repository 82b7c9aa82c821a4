using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Ralvario.Quokka.SimpleTask.Filters
{
    /// <summary>
    /// Pages under /task (the scheduled task pages) are for signed-in users only; others are
    /// sent to the sign-in page.
    /// </summary>
    public class TaskAuthorizeFilter : IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext context)
        {
            var path = context.HttpContext.Request.Path;
            if (path.StartsWithSegments("/task", StringComparison.OrdinalIgnoreCase)
                && context.HttpContext.User?.Identity?.IsAuthenticated != true)
            {
                context.Result = new ChallengeResult();
            }
        }
    }
}
