using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Platform.Remote;

namespace Ralvario.Infrastructure.Platform.Helper
{
    /// <summary>
    /// Posts JSON to the monitor server and waits for its reply.
    /// </summary>
    public class HTTPClientHelper
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromMinutes(1) };

        /// <summary>
        /// Sends the JSON text as the request body; a failed call or unreadable reply gives a "4000" reply
        /// carrying the error text instead of throwing.
        /// </summary>
        public static ResponseMessage<T> HttpPostJsonAsync<T>(string url, string json)
        {
            try
            {
                LogHelper.Debug("HttpPostJson url:" + url);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var body = _client.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result;
                var respMsg = new ResponseMessage<T>();
                respMsg.RespMessageConvert(JsonConvert.DeserializeObject<RespMessage<T>>(body));
                return respMsg;
            }
            catch (Exception ex)
            {
                LogHelper.Error("HttpPostJson exception " + url, ex);
                return new ResponseMessage<T>().Error(ex.Message);
            }
        }

        /// <summary>
        /// Same call as HttpPostJsonAsync.
        /// </summary>
        public static ResponseMessage<T> HttpPostJsonAsyncT<T>(string url, string json)
        {
            return HttpPostJsonAsync<T>(url, json);
        }
    }
}
