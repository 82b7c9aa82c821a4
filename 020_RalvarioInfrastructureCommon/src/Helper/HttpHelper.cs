/*
 * An HTTP client that routes the POST, PUT, DELETE and generic methods through HttpRequestRemote
 * and CommonHttpRequestWithHeader, while HTTPGet builds its own request. AddHeader merges the
 * caller's headers with generated defaults. It generates only the headers the caller did not
 * supply and signs using the Timestamp already on the request. Envelope-returning methods catch
 * failures and report them through Code and Message instead of throwing. CommonHttpResponseJson
 * and SimpleGet return raw text and let exceptions propagate.
 */
namespace Ralvario.Infrastructure.Common.Helper;

using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using System.Text;
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.Config;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

/// <summary>
/// T is the payload type of the RespMessage&lt;T&gt; envelopes; instances keep no per-request state
/// besides ENCODING.
/// </summary>
public class HttpHelper<T>
    {
        readonly Encoding ENCODING = Encoding.UTF8 ;
        public bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None; 
        }

        public HttpHelper()
		{			
		}        
       
      
        public RespMessage<T> HTTPJsonPost(string url, object entity, IDictionary<string, string> headerPairs = null)
        {
            return HttpRequestRemote(entity, url, "POST",true, headerPairs);
        }


        public  RespMessage<T> HTTPGet(String url, object entity = null, IDictionary<string, string> headerPairs = null)
        {
            // Passes null settings, which leaves Json.NET on its default deserialization settings.
            return HTTPGet(url, entity, null, headerPairs);
        }
        public RespMessage<T> HTTPGet(String url, object entity, JsonSerializerSettings jsonSerializerSettings,IDictionary<string, string> headerPairs = null)
        {
            RespMessage<T> respMessage = new RespMessage<T>();
            try
            {
                LogHelper.Debug(String.Format("HTTPJsonPostUrl:{0}", url));


                // Only this method installs a certificate callback; other requests in this class
                // rely on whatever callback the process currently has.
                System.Net.ServicePointManager.ServerCertificateValidationCallback =
                    new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

                var paramDic = CryptUtils.ToMap(entity);
                var request = WebRequest.Create(url + GetUrlSuffix(paramDic)) as HttpWebRequest;
                // The GET gets the full merged header set, including a Sign computed over entity,
                // and sends no body.
                AddHeader(request, entity, headerPairs);
                request.Method = "GET";

                string StrResult;
                using (var response = request.GetResponse() as HttpWebResponse)
                using (var reader = new StreamReader(response.GetResponseStream(), ENCODING))
                {
                    StrResult = reader.ReadToEnd();
                }
                respMessage = JsonConvert.DeserializeObject<RespMessage<T>>(StrResult, jsonSerializerSettings);
             
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    var response = (HttpWebResponse)ex.Response;
                    Console.WriteLine(@"Error code: {0}", response.StatusCode);
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                        case HttpStatusCode.Forbidden:
                        case HttpStatusCode.InternalServerError:
                            using (Stream data = response.GetResponseStream()) using (var reader = new StreamReader(data))
                                {
                                    string text = reader.ReadToEnd();
                                    LogHelper.Info(string.Format("HTTPGet exception: url {0}, response {1} ", url, text));
                                }
                            break;
                    }
                    // Code "400" is set only when the server replied; a timeout or connection
                    // failure returns an envelope without Code.
                    respMessage.Code = "400";
                }
                LogHelper.Error($"HTTPGet exception {url}", ex);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"HTTPGet Exception {url}", ex);
                respMessage.Code = "400";
            }
            return respMessage;
        }

        public RespMessage<T> HTTPJsonDelete(String url,  object data, IDictionary<string, string> headerPairs = null)
        {
            return HttpRequestRemote(data, url, "DELETE", true, headerPairs);
        }

        public RespMessage<T> HTTPJsonPut(String url, object data, IDictionary<string, string> headerPairs = null)
        {
            return HttpRequestRemote(data, url, "PUT",true, headerPairs);
        }

        public RespMessage<T> CommonHttpRequest(object entity, string url,string method, IDictionary<string, string> headerPairs = null)
        {
            // withHeader false sends only the caller's headerPairs, but the reply is still parsed
            // into an envelope with the same error mapping.
            return HttpRequestRemote(entity, url,method, false, headerPairs);
        }

        public string CommonHttpResponseJson(object entity, string url, string method, IDictionary<string, string> headerPairs = null)
        {
            // No try/catch on this path, so failures propagate and the reply is returned as raw
            // text.
            return CommonHttpRequestWithHeader(entity, url, method,false, headerPairs);
        }

        private RespMessage<T> HttpRequestRemote(object entity, string url, string method,bool withHeader =true ,IDictionary<string, string> headerPairs = null)
        {
            RespMessage<T> respMessage = new RespMessage<T>();
            try
            {
                LogHelper.Debug(String.Format("http Request,method:{0}, Url:{1},", method, url));
                LogHelper.Debug(String.Format("http Request messsage:{0}", JsonConvert.SerializeObject(entity)));

                respMessage = JsonConvert.DeserializeObject<RespMessage<T>>(
                    CommonHttpRequestWithHeader(entity, url, method,withHeader, headerPairs));
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    var response = (HttpWebResponse)ex.Response;
                    Console.WriteLine(@"Error code: {0}", response.StatusCode);
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                        case HttpStatusCode.Forbidden:
                        case HttpStatusCode.InternalServerError:
                            using (Stream data = response.GetResponseStream()) using (var reader = new StreamReader(data))
                                {
                                    string text = reader.ReadToEnd();
                                    LogHelper.Info(String.Format("Http Request exception:{0}", text));
                                }
                            break;
                    }
                    // Set only when a response exists; other WebExceptions leave Code at the new
                    // envelope's default, with only Message filled in.
                    respMessage.Code = "400";
                }

                // Message carries the exception text for every failure, so callers can report it
                // without reading logs.
                respMessage.Message = ex.Message;
                LogHelper.Error("Http Request exception " + url, ex);
            }
            catch (Exception ex)
            {
                LogHelper.Error("Http Request Exception "+ url, ex);
                respMessage.Message = ex.Message;
                respMessage.Code = "400";
            }

            return respMessage;
        }
        private string CommonHttpRequestWithHeader(object data, string uri, string type,bool withHeader =true,  IDictionary<string, string> headerPairs =null)
        {
            string url = uri;
            if (type.Equals("GET"))
            {
                var paramDic = CryptUtils.ToMap(data);
                url += GetUrlSuffix(paramDic);
            }

            // No certificate callback is installed here, so validation uses the process's current
            // ServicePointManager callback, such as the one HTTPGet sets.
            HttpWebRequest myRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
          
            // 60000 ms is a one-minute timeout, a tenth of the other helper's.
            myRequest.Timeout = 60000;

            // 要发送的Json数据
            byte[] bs = ENCODING.GetBytes(JsonConvert.SerializeObject(data));
            myRequest.Method = type;
            // As in GET handling elsewhere, GET data goes into the query string and bs is never
            // written.
            if (!type.Equals("GET"))
            {
                myRequest.ContentLength = bs.Length;
            }
            myRequest.ContentType = "application/json";

         

            // With withHeader false only the caller's headerPairs are added, without the generated
            // defaults.
            if (withHeader)
            {
                // Merges caller headers with generated defaults instead of choosing one set.
                AddHeader(myRequest, data, headerPairs);
            }
            else if (headerPairs != null)
            {
                foreach (var keyValue in headerPairs)
                {
                    myRequest.Headers.Add(keyValue.Key, keyValue.Value);
                }
            }


            if (!type.Equals("GET"))
            {
                using (Stream reqStream = myRequest.GetRequestStream())
                {
                    reqStream.Write(bs, 0, bs.Length);
                }
            }

            // A non-success status throws WebException here, which HttpRequestRemote turns into an
            // envelope.
            HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
            StreamReader sr = new StreamReader(myResponse.GetResponseStream(), ENCODING);

            string result = sr.ReadToEnd();
            sr.Close();
            myResponse.Close();
            return result;


          
        }

        /// <summary>
        /// Adds caller pairs first, then each generated header whose key the caller left out.
        /// ContainsKey uses the dictionary's own comparer, so with a default Dictionary a key
        /// spelled "token" does not stop the generated "Token".
        /// </summary>
        private void AddHeader(HttpWebRequest myRequest, object data, IDictionary<string, string> headerPairs = null)
        {
            if (headerPairs != null)
            {
                foreach (var keyValue in headerPairs)
                {
                    myRequest.Headers.Add(keyValue.Key, keyValue.Value);
                }
            }


            if (headerPairs == null || !headerPairs.ContainsKey("Token"))
            {
                string token = RequestContext.GetCurrentSystemToken();

                // A blank token means no Token header at all.
                if (!String.IsNullOrWhiteSpace(token))
                {
                    myRequest.Headers.Add("Token", token);
                }
            }


            if (headerPairs == null || !headerPairs.ContainsKey("Timestamp"))
            {
                // Built from DateUtils.ConvertDateTimeToLong on DateUtils.UtcTime.
                string Timestamp = DateUtils.ConvertDateTimeToLong(DateUtils.UtcTime).ToString();

                myRequest.Headers.Add("Timestamp", Timestamp);
            }

            if ( headerPairs == null ||  !headerPairs.ContainsKey("SystemCode"))
            {                
                myRequest.Headers.Add("SystemCode", StaticConfig.Settings.SystemCode);
            }


            if (headerPairs == null || !headerPairs.ContainsKey("Accept-Language"))
            {
                myRequest.Headers.Add("Accept-Language", LanguageHelper.GetAcceptLanguage());
            }


            if (headerPairs == null || !headerPairs.ContainsKey("MerchantId"))
            {                
                if (!String.IsNullOrWhiteSpace(RequestContext.MerchantId))
                    myRequest.Headers.Add("MerchantId", RequestContext.MerchantId);
            }

            if (headerPairs == null || !headerPairs.ContainsKey("BranchId"))
            {
                if (!String.IsNullOrWhiteSpace(RequestContext.BranchId))
                    myRequest.Headers.Add("BranchId", RequestContext.BranchId);
            }

            // Sign is read back from the Timestamp header already on the request, so it covers the
            // caller's Timestamp when one was supplied and the generated one otherwise.
            if (headerPairs == null || !headerPairs.ContainsKey("Sign"))
            {
                string tokenValue = RequestContext.GetCurrentSystemToken();

                string source = "";

                if (!String.IsNullOrWhiteSpace(tokenValue))
                {
                     // Example: token "abc", Timestamp "1000" and key K give "abc&1000&K"; without
                     // a token the source is "1000&K".
                     source = tokenValue + "&" + myRequest.Headers["Timestamp"] + "&" + StaticConfig.Settings.SystemKey;
                }
                else
                {
                     source = myRequest.Headers["Timestamp"] + "&" + StaticConfig.Settings.SystemKey;
                }

              

                myRequest.Headers.Add("Sign", CryptUtils.GenerateMD5(data, source));
            }
        }



        /// <summary>
        /// Same IPv4 rule as in HttpGeneralHelper: each octet 0–255 and leading zeros accepted.
        /// </summary>
        public static bool IsIP(string ip)
        {

            return Regex.IsMatch(ip, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");

        }

        /// <summary>
        /// Unlike HttpGeneralHelper, values are escaped with Uri.EscapeDataString, so {q: "a
        /// b&amp;c"} gives "?q=a%20b%26c"; keys are still appended as is, and null or empty values
        /// are skipped.
        /// </summary>
        public string GetUrlSuffix(Dictionary<string, object> paramDic)
        {
            if (paramDic == null || paramDic.Count == 0)
                return "";
            var sbUrl = new StringBuilder();
            sbUrl.Append("?");
            foreach (var keyValue in paramDic)
            {
                var k = keyValue.Key;
                var v = keyValue.Value;
                if (v != null && !string.IsNullOrEmpty(v.ToString()))
                    sbUrl.Append(k + "=" + Uri.EscapeDataString(v.ToString()) + "&");
            }
            // Removes the trailing "&", or the lone "?" when every value was skipped.
            return sbUrl.ToString().Substring(0, sbUrl.ToString().Length - 1);
        }


      
        /// <summary>
        /// Plain GET with no headers, no certificate callback and no error handling; any
        /// WebException reaches the caller, and the body is returned as UTF-8 text.
        /// </summary>
        public static string SimpleGet(string uri)
        {
            HttpWebRequest myRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
            myRequest.Timeout = 60000;

            HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
            StreamReader sr = new StreamReader(myResponse.GetResponseStream(), Encoding.UTF8);

            string result = sr.ReadToEnd();
            sr.Close();
            myResponse.Close();
            return result;
        }
    }
