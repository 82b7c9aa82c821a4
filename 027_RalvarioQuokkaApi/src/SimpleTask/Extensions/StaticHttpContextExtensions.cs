using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Ralvario.Quokka.SimpleTask.Extensions
{
    /// <summary>
    /// The request being served, for code that has no HttpContext handed to it.
    /// </summary>
    public static class StaticHttpContextExtensions
    {
        private static IHttpContextAccessor _accessor;

        public static HttpContext Current => _accessor?.HttpContext;

        public static IApplicationBuilder UseStaticHttpContext(this IApplicationBuilder app)
        {
            _accessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();
            return app;
        }
    }
}
