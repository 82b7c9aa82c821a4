// Small stand-in for the ProxyKit library, written for this project from its callers.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ProxyKit
{
    public static class ProxyApplicationBuilderExtensions
    {
        /// <summary>
        /// Ends the pipeline: every request reaching here is handed to <paramref name="handleProxyRequest"/>
        /// and the upstream response it returns is copied back to the client.
        /// </summary>
        public static void RunProxy(this IApplicationBuilder app, Func<HttpContext, Task<HttpResponseMessage>> handleProxyRequest)
        {
            app.Run(async context =>
            {
                using var upstream = await handleProxyRequest(context);
                await CopyToResponse(upstream, context);
            });
        }

        private static async Task CopyToResponse(HttpResponseMessage upstream, HttpContext context)
        {
            var response = context.Response;
            response.StatusCode = (int)upstream.StatusCode;
            foreach (var header in upstream.Headers)
            {
                response.Headers[header.Key] = header.Value.ToArray();
            }
            if (upstream.Content != null)
            {
                foreach (var header in upstream.Content.Headers)
                {
                    response.Headers[header.Key] = header.Value.ToArray();
                }
            }
            // Kestrel frames the body itself.
            response.Headers.Remove("Transfer-Encoding");
            if (upstream.Content != null)
            {
                await upstream.Content.CopyToAsync(response.Body, context.RequestAborted);
            }
        }
    }
}
