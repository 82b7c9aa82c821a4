#pragma warning disable SYSLIB0014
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
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Text.RegularExpressions;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// T appears only as the payload type of RespMessage&lt;T&gt; and in ConvertToJsonString; instances
/// keep no per-request state besides the ENCODING field.
/// </summary>
public class HttpGeneralHelper<T>
    {
        
        /// <summary>
        /// UTF-8 encodes request bodies and decodes response bodies in CommonHttpRequestWithHeader
        /// and HTTPJsonGet.
        /// </summary>
        readonly Encoding ENCODING = Encoding.UTF8 ;
        /// <summary>
        /// Accepts a server certificate only when no SSL policy error is reported; HTTPJsonGet and
        /// HTTPGet install it as the global callback.
        /// </summary>
        public bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None; 
        }
        public HttpGeneralHelper()
		{
			
		}

        /// <summary>
        /// Failures are not rethrown: the caller gets a new envelope whose only set field is Code
        /// "400", so callers must check Code rather than catch.
        /// </summary>
        public RespMessage<T> HTTPJsonPost(string url, object entity, IDictionary<string, string> headers = null)
        {
          
           
            RespMessage<T> respMessage = new RespMessage<T>();
            try
            {

                LogHelper.Debug(String.Format("HTTPJsonPostUrl:{0}", url));
                // The entity is serialized here only for the log; CommonHttpRequestWithHeader
                // serializes it again for the body.
                LogHelper.Debug(String.Format("HTTPJsonPostMsg:{0}", JsonConvert.SerializeObject(entity)));

                // HttpWebRequest turns non-success status codes into WebException, so
                // deserialization only runs on a reply that was not rejected that way.
                respMessage = JsonConvert.DeserializeObject<RespMessage<T>>(CommonHttpRequestWithHeader(entity, url, "POST", headers));
            }
            catch (WebException ex)
            {
                // A WebException without a response (timeout, DNS or connection failure) also
                // sets Code "400" and is logged.
                if (ex.Response != null)
                {
                    var response = (HttpWebResponse)ex.Response;
                    Console.WriteLine(@"Error code: {0}", response.StatusCode);
                    // Only 400, 403 and 500 bodies are read and logged; other status codes fall
                    // through to the shared Code "400" handling.
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                        case HttpStatusCode.Forbidden:
                        case HttpStatusCode.InternalServerError:
                            using (Stream data = response.GetResponseStream()) using (var reader = new StreamReader(data))
                                {
                                     string text = reader.ReadToEnd();
                                     LogHelper.Info(String.Format("HTTPGet exception:{0}", text));
                                }
                            break;
                    }
                }
                // This is still the empty envelope created at the start, because the assignment in
                // the try block never completed.
                respMessage.Code = "400";
                LogHelper.Error("HTTPGet exception", ex);
            }
            catch (Exception ex)
            {
                 LogHelper.Error("HTTPGet Exception", ex);
                 respMessage.Code = "400";
            }


          
            return respMessage;


        }
        /// <summary>
        /// Returns the raw body text with no envelope and no generated headers; ContentType is set
        /// although GET sends no body here.
        /// </summary>
        public  String HTTPJsonGet(String url)
        {
            String outstring = String.Empty;
            try
            {
                LogHelper.Debug(String.Format("HTTPJsonPostUrl:{0}", url));


                // ServicePointManager's callback is static, so this replaces the callback for
                // every request in the process, not only this one.
                System.Net.ServicePointManager.ServerCertificateValidationCallback =  new RemoteCertificateValidationCallback(CheckValidationResult);



                var request = WebRequest.Create(url) as HttpWebRequest;
                request.ContentType = "application/json";
                request.Method = "GET";

                using (var getResponse = request.GetResponse() as HttpWebResponse)
                using (var getReader = new StreamReader(getResponse.GetResponseStream(), ENCODING))
                {
                    outstring = getReader.ReadToEnd();
                }
                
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
                                // Thrown from inside a catch clause, so the sibling catch
                                // (Exception) below does not see it; the caller receives an
                                // Exception whose message is the server's body.
                                throw new Exception(reader.ReadToEnd());
                            }
                    }
                }
                // Reached for other status codes and for failures without a response; the
                // exception is logged and rethrown to the caller.
                LogHelper.Error("HTTPJsonGet exception", ex);
                throw;
            }
            catch (Exception ex)
            {
                LogHelper.Error("HTTPJsonGet Exception", ex);
                // Non-web failures are logged and passed on to the caller.
                throw ex;
            }

            // Only reached when the request succeeded, so the empty initial value is never
            // returned on failure.
            return outstring;



        }

        /// <summary>
        /// The entity goes into the query string, not a body. For example, if CryptUtils.ToMap
        /// yields {id: 5}, the request goes to url + "?id=5". Error mapping matches HTTPJsonPost.
        /// </summary>
        public RespMessage<T> HTTPGet(String url, object entity, IDictionary<string, string> headers = null)
        {


            RespMessage<T> respMessage = new RespMessage<T>();
            try
            {

                LogHelper.Debug(String.Format("HTTPJsonPostUrl:{0}", url));

                // CommonHttpRequestWithHeader installs ValidateServerCertificate after this, so
                // that callback is the one in effect for the request.
                System.Net.ServicePointManager.ServerCertificateValidationCallback =  new RemoteCertificateValidationCallback(CheckValidationResult);


                respMessage = JsonConvert.DeserializeObject<RespMessage<T>>(CommonHttpRequestWithHeader(entity, url,"GET", headers));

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
                                LogHelper.Info(String.Format("HTTPGet exception:{0}", text));
                            }
                            break;
                    }
                }
                respMessage.Code = "400";
                LogHelper.Error("HTTPGet exception", ex);
            }
            catch (Exception ex)
            {
                LogHelper.Error("HTTPGet Exception", ex);
                respMessage.Code = "400";
            }



            return respMessage;


        }

        /// <summary>
        /// DELETE with a JSON body. For 400, 403 and 500 replies the server body is thrown as an
        /// exception; any other failed request returns an envelope with Code "400".
        /// </summary>
        public RespMessage<T> HTTPJsonDelete(String url, object data, IDictionary<string, string> headers = null)
        {


            RespMessage<T> respMessage = new RespMessage<T>();
            try
            {

                LogHelper.Debug(String.Format("HTTPJsonDeleteUrl:{0}", url));
                LogHelper.Debug(String.Format("HTTPJsonDeleteMsg:{0}", JsonConvert.SerializeObject(data)));
                // DELETE carries a JSON body serialized from data, with ContentLength set, just
                // like POST.
                respMessage = JsonConvert.DeserializeObject<RespMessage<T>>(CommonHttpRequestWithHeader(data, url,"DELETE", headers));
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
                            using (Stream resdata = response.GetResponseStream()) using (var reader = new StreamReader(resdata))
                                {
                                    throw new Exception(reader.ReadToEnd());
                                }
                    }
                }
                respMessage.Code = "400";
                LogHelper.Error("HTTPJsonGet exception", ex);
            }
            catch (Exception ex)
            {
                LogHelper.Error("HTTPJsonGet Exception", ex);
                // Non-web failures, including a reply that cannot be parsed as RespMessage<T>, are
                // rethrown here, whereas HTTPJsonPost and HTTPGet map them to Code "400".
                throw ex;
            }


            return respMessage;
        }

        /// <summary>
        /// data is a string, and CommonHttpRequestWithHeader serializes it again with JsonConvert.
        /// The body is therefore a JSON string literal: text {"a":1} is sent as "{\"a\":1}".
        /// Failures behave as in HTTPJsonDelete.
        /// </summary>
        public RespMessage<T> HTTPJsonPut(String url, String data, IDictionary<string, string> headers = null)
        {


            RespMessage<T> respMessage = new RespMessage<T>();
            try
            {

                LogHelper.Debug(String.Format("HTTPJsonPutUrl:{0}", url));
                LogHelper.Debug(String.Format("HTTPJsonPutMsg:{0}", JsonConvert.SerializeObject(data)));
                respMessage = JsonConvert.DeserializeObject<RespMessage<T>>(CommonHttpRequestWithHeader(data, url,"PUT", headers));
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
                            using (Stream resdata = response.GetResponseStream()) using (var reader = new StreamReader(resdata))
                                {
                                    throw new Exception(reader.ReadToEnd());
                                }
                    }
                }
                respMessage.Code = "400";
                LogHelper.Error("HTTPJsonGet exception", ex);
            }
            catch (Exception ex)
            {
                LogHelper.Error("HTTPJsonGet Exception", ex);
                throw ex;
            }


            return respMessage;
        }

         /// <summary>
         /// Same acceptance rule as CheckValidationResult; CommonHttpRequestWithHeader installs it
         /// on every call.
         /// </summary>
         public bool ValidateServerCertificate(
            object sender, 
            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain, 
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
                return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
         }


       
        /// <summary>
        /// Returns the raw reply text and lets every exception propagate to the verb methods. The
        /// comparison with "GET" is case-sensitive, so only exactly "GET" takes the query-string
        /// path.
        /// </summary>
        public string CommonHttpRequestWithHeader(object data, string uri, string type,IDictionary<string, string> headers)
        {

            string url = uri;
            if (type.Equals("GET"))
            {
                var paramDic = CryptUtils.ToMap(data);
                // For GET, data becomes URL parameters through CryptUtils.ToMap and GetUrlSuffix.
                url += GetUrlSuffix(paramDic);
            }

            // Replaces the process-wide callback on every call.
            ServicePointManager.ServerCertificateValidationCallback =
                new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate); 


             HttpWebRequest myRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
             // 600000 ms is a ten-minute timeout.
             myRequest.Timeout = 600000;

             // 要发送的Json数据
             byte[] bs = ENCODING.GetBytes(JsonConvert.SerializeObject(data));
             myRequest.Method = type;
             // For GET, no ContentLength is set and bs is never written, because the data already
             // travelled in the query string.
             if (!type.Equals("GET"))
             {
                 myRequest.ContentLength = bs.Length;
             }
             myRequest.ContentType = "application/json";
             myRequest.Accept = "application/json";
        
             // With null headers the Token, Timestamp, SystemCode, Accept-Language and Sign set is
             // generated. With any non-null dictionary, even an empty one, only the caller's
             // headers are sent, with nothing merged in.
             if (headers == null)
             {
                // Milliseconds since the Unix epoch, based on DateUtils.UtcTime. For example, 1.5
                // s after the epoch gives "1500". TotalMilliseconds is a double, so the string can
                // carry a fractional part.
                TimeSpan ts = DateUtils.UtcTime - new DateTime(1970, 1, 1,0,0,0,0);
                string Timestamp = ts.TotalMilliseconds.ToString();   
                myRequest.Headers.Add("Token", RequestContext.GetCurrentSystemToken());
                myRequest.Headers.Add("Timestamp", Timestamp);
                myRequest.Headers.Add("SystemCode", StaticConfig.Settings.SystemCode);
                myRequest.Headers.Add("Accept-Language", LanguageHelper.GetAcceptLanguage());

                // Signature source is token&timestamp&systemKey, so the Sign value is tied to the
                // Timestamp header sent alongside it.
                string source = RequestContext.GetCurrentSystemToken() + "&" + Timestamp + "&" + StaticConfig.Settings.SystemKey;

                // Sign comes from CryptUtils.GenerateMD5 over the data and the source string; the
                // token is read a second time for the source.
                myRequest.Headers.Add("Sign", CryptUtils.GenerateMD5(data,source));
              
             }
             else
             {
                foreach (var keyValue in headers)
                {
                    // WebHeaderCollection rejects restricted headers such as Content-Type for
                    // HttpWebRequest, so callers must not pass them here.
                    myRequest.Headers.Add(keyValue.Key, keyValue.Value);
                }
            }

             if (!type.Equals("GET"))
             {
                 // The body is written after all headers are set, because headers cannot be
                 // changed once the request stream is opened.
                 using (Stream reqStream = myRequest.GetRequestStream())
                 {
                     reqStream.Write(bs, 0, bs.Length);
                 }
             }

             // A non-success status throws WebException here, which the calling verb method
             // handles.
             HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();

             // The whole reply is read as UTF-8 into one string before the reader and response are
             // closed.
             StreamReader sr = new StreamReader(myResponse.GetResponseStream(), ENCODING);
             string result = sr.ReadToEnd();
             sr.Close();
             myResponse.Close();
             return result;


          
        }



        public static bool IsIP(string ip)
        {

            return Regex.IsMatch(ip, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");

        }

        /// <summary>
        /// Returns milliseconds between dt and the Unix epoch expressed in local time, so dt is
        /// treated as local time whatever its Kind.
        /// </summary>
        public static long ConvertDataTimeLong(DateTime dt)
        {

            // 1970-01-01 is read as UTC and shifted into the local zone.
            DateTime TimeStampEarly = TimeZoneInfo.ConvertTimeFromUtc(new DateTime(1970, 1, 1),
                                                      TimeZoneInfo.Local);

            TimeSpan toNow = dt.Subtract(TimeStampEarly);

            // Ticks are 100 ns units. Dropping the last four digits divides by 10000 with
            // truncation: 15000000 ticks becomes "1500" ms. Fewer than five digits of ticks make
            // Substring or long.Parse throw.
            long timeStamp = toNow.Ticks;

            //并不是标准的10位时间戳，需要去掉后面4个0
            timeStamp = long.Parse(timeStamp.ToString().Substring(0, timeStamp.ToString().Length - 4));

            return timeStamp;
        }

        /// <summary>
        /// Inverse of ConvertDataTimeLong; the result is local time, and any sub-millisecond part
        /// lost by the forward conversion is not restored.
        /// </summary>
        public static DateTime ConvertLongDateTime(long d)
        {
            DateTime TimeStampEarly = TimeZoneInfo.ConvertTimeFromUtc(new DateTime(1970, 1, 1),
                                                      TimeZoneInfo.Local);


            //需要转为为标准的10位时间戳，在后面补4个0
            long lTime = long.Parse(d + "0000");
            // Appending "0000" multiplies by 10000 to get ticks: 1500 becomes 15000000 ticks, or
            // 1.5 s after the local epoch. Values above long.MaxValue / 10000 make long.Parse
            // throw.
            System.TimeSpan toNow = new System.TimeSpan(lTime);

            return TimeStampEarly.Add(toNow);
        }
     




     
        /// <summary>
        /// Serializes model with DataContractJsonSerializer, which follows data-contract attributes
        /// rather than Json.NET settings. It then reads the whole memory stream back as UTF-8 text.
        /// </summary>
        private string ConvertToJsonString(T model)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, model);
            byte[] dataBytes = new byte[stream.Length];
            stream.Position = 0;
            stream.Read(dataBytes, 0, (int)stream.Length);
            return Encoding.UTF8.GetString(dataBytes);
        }


         
            /// <summary>
            /// Builds "?k=v&amp;k=v" from the dictionary; a null or empty dictionary gives "".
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
                    // Null or empty values are skipped, and keys and values are appended without
                    // URL escaping. For example, {a: 1, b: null, c: "x"} gives "?a=1&c=x".
                    if (v != null && !string.IsNullOrEmpty(v.ToString()))
                        sbUrl.Append(k + "=" + v + "&");
                }
                // Removing the last character drops the trailing "&", or the lone "?" when every
                // value was skipped, giving "".
                return sbUrl.ToString().Substring(0, sbUrl.ToString().Length - 1);
            }








        
    }
