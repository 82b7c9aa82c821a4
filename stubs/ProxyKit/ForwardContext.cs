// Small stand-in for the ProxyKit library, written for this project from its callers.
using System.Net;
using Microsoft.AspNetCore.Http;

namespace ProxyKit
{
    /// <summary>An incoming request prepared for forwarding to an upstream server.</summary>
    public class ForwardContext
    {
        private readonly HttpClient _httpClient;

        public ForwardContext(HttpContext httpContext, HttpRequestMessage upstreamRequest, HttpClient httpClient)
        {
            HttpContext = httpContext;
            UpstreamRequest = upstreamRequest;
            _httpClient = httpClient;
        }

        public HttpContext HttpContext { get; }

        public HttpRequestMessage UpstreamRequest { get; }

        /// <summary>
        /// Sends the request upstream and returns its response; an unreachable upstream gives 502.
        /// </summary>
        public async Task<HttpResponseMessage> Send()
        {
            try
            {
                return await _httpClient.SendAsync(UpstreamRequest, HttpCompletionOption.ResponseHeadersRead,
                    HttpContext.RequestAborted);
            }
            catch (HttpRequestException)
            {
                return new HttpResponseMessage(HttpStatusCode.BadGateway);
            }
        }
    }
}
