/*
 * Holds the signing fields of an incoming request and builds the plain string that a signature is
 * computed over. PayloadEntity is a separate JWT-style shape with expiry, audience, issued-at and
 * data fields.
 */
using Microsoft.Extensions.Primitives;

namespace Ralvario.Quokka.Common.Http
{
    public class HttpRequestEntity
    {
        public string Token { get; set; }

        public string Sign { get; set; }

        public string SystemCode { get; set; }

        public long Timestamp { get; set; }

        public string ProductCode { get; set; }

        /// <summary>
        /// 机器码
        /// </summary>
        public string MachineId { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// 机器码
        /// </summary>

        public string ClientUniqueID { get; set; }

        /// <summary>
        /// 请求的实际数据 包含头信息和签名信息
        /// </summary>

        public string Body { get; set; }

        public IEnumerable<KeyValuePair<string, StringValues>> kv { get; set; }

        public string SignString(string systemKey)
        {
            // The base is Token&Timestamp, or just the timestamp when Token is null or empty;
            // Token "t1" with Timestamp 1700 gives "t1&1700".
            var signString = Token + "&" + Timestamp;
            if (string.IsNullOrEmpty(Token))
            {
                signString = Timestamp.ToString();
            }
            // Only a ProductCode of exactly "wms" (case-sensitive) appends ProductCode, MachineId,
            // ClientUniqueID and Operator in that order, each one skipped when empty; with
            // MachineId "m1", Operator "op" and key "k" the result is "t1&1700&wms&m1&op&k".
            if (ProductCode == "wms")
            {
                if (!string.IsNullOrEmpty(ProductCode))
                {
                    signString += "&" + ProductCode;
                }

                if (!string.IsNullOrEmpty(MachineId))
                {
                    signString += "&" + MachineId;
                }
                if (!string.IsNullOrEmpty(ClientUniqueID))
                {
                    signString += "&" + ClientUniqueID;
                }
                if (!string.IsNullOrEmpty(Operator))
                {
                    signString += "&" + Operator;
                }
            }
            // The system key always ends the string, so "t1&1700" with key "k" becomes
            // "t1&1700&k".
            signString = signString + "&" + systemKey;
            return signString;
        }


    }

    public class PayloadEntity
    {
        public long exp { get; set; }
        public string aud { get; set; }
        public string iat { get; set; }
        /// <summary>
        /// 域名 加密
        /// </summary>
        public string data { get; set; }
    }


}
