/*
 * Sends sync log records to the monitoring service inside a signed JSON envelope. SyncLog
 * serializes the records, and AssembleParamJson wraps that text with system, merchant and branch
 * identifiers, a millisecond timestamp and the current system token. It then signs the envelope
 * with the configured system key, and HTTPClientHelper posts the result. AssembleEntity builds the
 * same signed envelope but returns the object, and HttpPost is a separate synchronous poster built
 * on HttpWebRequest.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Platform.Helper;
using Ralvario.Infrastructure.Platform.Remote;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Service.Commands;
using Ralvario.Quokka.Common.Config;
using System.Net;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Ralvario.Kangaroo.Sync.Service.Application.impl
{
    public class RemoteSyncService : IRemoteSyncService
    {
        public ResponseMessage<string> SyncLog(IList<SyncDataRecord> dataRecordList)
        {
            var url = StaticConfig.Settings.MonitorUrl + "/api/vr/sync/syncLog";
            // The record list becomes JSON first, and that JSON text becomes the envelope Body, so
            // the records travel as serialized text inside the outer JSON.
            return HTTPClientHelper.HttpPostJsonAsyncT<string>(url, AssembleParamJson(JsonHelper.SerializeObjectDateFormat(dataRecordList)));
        }

        private String AssembleParamJson(string context)
        {
            // TimeStamp counts milliseconds from the base time in the code, read with local
            // DateTime.Now: one second past that base is 10,000,000 ticks, and dividing by 10,000
            // gives 1000.
            var param = new HttpRequestEntity()
            {
                SystemCode = StaticConfig.Settings.SystemCode,
                MerchantId = KangarooConfig.MerchantId,
                BranchId = KangarooConfig.BranchId,
                TimeStamp = (DateTime.Now.Ticks - new DateTime(1970, 1, 1, 8, 0, 0).Ticks) / 10000,
                Token = Ralvario.Infrastructure.Common.Entities.RequestContext.GetCurrentSystemToken(),
                Body = JsonHelper.SerializeObjectDateFormat(context)
            };

            // Signing comes before serialization, so whatever ConvertSign adds to the entity is
            // part of the posted JSON.
            return JsonHelper.SerializeObjectDateFormat(HttpRequestSignHelper.ConvertSign(param, StaticConfig.Settings.SystemKey));
        }

        private HttpRequestEntity AssembleEntity(string context)
        {
            var param = new HttpRequestEntity()
            {
                SystemCode = StaticConfig.Settings.SystemCode,
                MerchantId = KangarooConfig.MerchantId,
                BranchId = KangarooConfig.BranchId,
                TimeStamp = (DateTime.Now.Ticks - new DateTime(1970, 1, 1, 8, 0, 0).Ticks) / 10000,
                Token = Ralvario.Infrastructure.Common.Entities.RequestContext.GetCurrentSystemToken(),
                Body = JsonHelper.SerializeObjectDateFormat(context)
            };

            return HttpRequestSignHelper.ConvertSign(param, StaticConfig.Settings.SystemKey);
        }




        private string HttpPost(String Url, object ticket)
        {
            // The body follows DataContractJsonSerializer's rules, not JsonHelper's, so its format
            // can differ from the envelope path.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(ticket.GetType());
            MemoryStream ms = new MemoryStream();
            serializer.WriteObject(ms, ticket);
            byte[] json = new byte[ms.Length];
            ms.Position = 0;
            ms.Read(json, 0, (int)ms.Length);
            string jsonStr = Encoding.UTF8.GetString(json);
            byte[] Bs = Encoding.ASCII.GetBytes(jsonStr);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";
            // ContentLength must match the number of bytes written to the request stream below.
            httpWebRequest.ContentLength = Bs.Length;
            using (Stream reqStream = httpWebRequest.GetRequestStream())
            {
                reqStream.Write(Bs, 0, Bs.Length);
            }
            // GetResponse blocks and throws WebException on an error status, so a body is returned
            // only for a successful response.
            using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream(), Encoding.UTF8))
            {
                return streamReader.ReadToEnd();
            }
        }
    }
}
