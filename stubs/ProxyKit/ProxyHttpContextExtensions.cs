// Small stand-in for the ProxyKit library, written for this project from its callers.
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace ProxyKit
{
    public static class ProxyHttpContextExtensions
    {
        /// <summary>
        /// Builds the upstream request for the incoming one: same method, path and query appended
        /// to <paramref name="upstreamHost"/>, same headers (but Host) and the same body.
        /// </summary>
        public static ForwardContext ForwardTo(this HttpContext context, string upstreamHost)
        {
            var request = context.Request;
            var uri = new Uri(upstreamHost.TrimEnd('/') + request.PathBase.ToUriComponent()
                + request.Path.ToUriComponent() + request.QueryString.ToUriComponent());
            var message = new HttpRequestMessage(new HttpMethod(request.Method), uri);

            if (request.ContentLength > 0 || request.Headers.ContainsKey("Transfer-Encoding"))
            {
                message.Content = new StreamContent(request.Body);
            }
            foreach (var header in request.Headers)
            {
                if (string.Equals(header.Key, "Host", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value.ToArray()))
                {
                    message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value.ToArray());
                }
            }

            var client = context.RequestServices.GetRequiredService<IHttpClientFactory>()
                .CreateClient(ProxyServiceCollectionExtensions.HttpClientName);
            return new ForwardContext(context, message, client);
        }
    }
}
