// Small stand-in for the ProxyKit library, written for this project from its callers.
using System.Net;
using Microsoft.Extensions.DependencyInjection;

namespace ProxyKit
{
    public static class ProxyServiceCollectionExtensions
    {
        /// <summary>Name of the HttpClient the proxy forwards requests with.</summary>
        public const string HttpClientName = "ProxyKit";

        /// <summary>
        /// Registers the HttpClient used by ForwardTo(...).Send(). Redirects and cookies are
        /// passed through to the caller instead of being handled by the proxy.
        /// </summary>
        public static IServiceCollection AddProxy(this IServiceCollection services)
        {
            services.AddHttpClient(HttpClientName)
                .ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler
                {
                    AllowAutoRedirect = false,
                    UseCookies = false,
                    AutomaticDecompression = DecompressionMethods.None
                });
            return services;
        }
    }
}
