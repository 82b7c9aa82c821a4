/*
 * Builds a DeviceCommandMessage from the JSON text of a device command and accepts each field
 * under either a snake_case or a camelCase key. FromJson parses the text once into a JObject and
 * reads each property through MqttIotMessageJson. Those helpers treat a missing key and a JSON
 * null the same way, and they fall back to defaults for the two numeric fields.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Ralvario.Quokka.Common.Iot
{
    /// <summary>
    /// SaaS 通过 AWS IoT MQTT 下发的设备命令
    /// </summary>
    public class DeviceCommandMessage
    {
        /// <summary>命令唯一 ID，用于幂等和结果上报</summary>
        public string CommandId { get; set; }
        /// <summary>命令类型</summary>
        public string CommandType { get; set; }
        /// <summary>商户 ID</summary>
        public string MerchantId { get; set; }
        /// <summary>门店 ID</summary>
        public string BranchId { get; set; }
        /// <summary>JSON 格式的业务参数</summary>
        public string PayloadJson { get; set; }
        /// <summary>S3 bucket（大文件分片下载用）</summary>
        public string S3Bucket { get; set; }
        /// <summary>S3 区域</summary>
        public string S3Region { get; set; }
        /// <summary>时间戳（Unix epoch seconds）</summary>
        public long Timestamp { get; set; }
        /// <summary>超时秒数，由 SaaS 下发，未下发时默认 30 分钟兜底</summary>
        public int TimeoutSeconds { get; set; }

        /// <summary>
        /// JObject.Parse throws on malformed text or when the root is not an object. A missing
        /// timestamp gives 0 and a missing timeout gives 1800 seconds. A value that is present but
        /// not numeric throws from Parse instead of falling back.
        /// </summary>
        public static DeviceCommandMessage FromJson(string json)
        {
            JObject jObject = JObject.Parse(json);
            return new DeviceCommandMessage
            {
                CommandId = MqttIotMessageJson.ReadString(jObject, "command_id", "commandId"),
                CommandType = MqttIotMessageJson.ReadString(jObject, "command_type", "commandType"),
                MerchantId = MqttIotMessageJson.ReadString(jObject, "merchant_id", "merchantId"),
                BranchId = MqttIotMessageJson.ReadString(jObject, "branch_id", "branchId"),
                PayloadJson = MqttIotMessageJson.ReadPayloadJson(jObject),
                S3Bucket = MqttIotMessageJson.ReadString(jObject, "s3_bucket", "s3Bucket"),
                S3Region = MqttIotMessageJson.ReadString(jObject, "s3_region", "s3Region"),
                Timestamp = MqttIotMessageJson.ReadLong(jObject, "timestamp", "timestamp", 0),
                TimeoutSeconds = MqttIotMessageJson.ReadInt(jObject, "timeout_seconds", "timeoutSeconds", 1800)
            };
        }
    }

    /// <summary>
    /// Key lookups here are exact, so a key spelled in any other case counts as missing.
    /// </summary>
    internal static class MqttIotMessageJson
    {
        public static string ReadString(JObject jObject, string snakeKey, string camelKey)
        {
            // The camelCase key is tried only when the snake key is absent. A snake key that holds
            // JSON null still wins and yields null.
            JToken token = jObject[snakeKey] ?? jObject[camelKey];
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }

            // Non-string tokens come back as their text, for example the number 42 as "42", which
            // ReadLong and ReadInt then parse.
            return token.ToString();
        }

        /// <summary>
        /// Accepts the payload either as a string or as an embedded object or array. An object
        /// {"a": 1} comes back as the compact text {"a":1}, while a string value comes back as its
        /// unquoted content.
        /// </summary>
        public static string ReadPayloadJson(JObject jObject)
        {
            JToken token = jObject["payload"] ?? jObject["payloadJson"];
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }

            if (token.Type == JTokenType.String)
            {
                return token.ToString();
            }

            return token.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// An empty string counts as missing. Otherwise long.Parse throws on text that is not
        /// numeric or is out of range.
        /// </summary>
        public static long ReadLong(JObject jObject, string snakeKey, string camelKey, long defaultValue)
        {
            string value = ReadString(jObject, snakeKey, camelKey);
            return string.IsNullOrEmpty(value) ? defaultValue : long.Parse(value);
        }

        /// <summary>
        /// Works like ReadLong but for int, so a timeout beyond the int range throws an
        /// OverflowException.
        /// </summary>
        public static int ReadInt(JObject jObject, string snakeKey, string camelKey, int defaultValue)
        {
            string value = ReadString(jObject, snakeKey, camelKey);
            return string.IsNullOrEmpty(value) ? defaultValue : int.Parse(value);
        }
    }
}
