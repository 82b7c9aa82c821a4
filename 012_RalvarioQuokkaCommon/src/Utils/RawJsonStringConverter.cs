/*
 * Lets string properties accept any JSON value on input and writes JSON-looking text back as raw
 * JSON on output. ReadJson turns objects and arrays into compact JSON text and other scalars into
 * their text. WriteJson writes text that parses as an object or array unquoted, blank text as
 * null, and everything else as an ordinary string.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ralvario.Quokka.Common.Utils
{
    /// <summary>
    /// 入参/返回值中的字符串字段：SaaS 若传对象或数组则原样反序列化为 JSON 文本，不再报 Expected: String。
    /// </summary>
    public class RawJsonStringConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(string);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader == null || reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // Example: {"a": 1} is read as {"a":1}, true as True, and 42 as 42.
            switch (reader.TokenType)
            {
                case JsonToken.String:
                    return (string)reader.Value;
                case JsonToken.StartObject:
                case JsonToken.StartArray:
                    // JToken.Load consumes the whole object or array, leaving the reader
                    // positioned past its end.
                    return JToken.Load(reader).ToString(Formatting.None);
                case JsonToken.Date:
                    // Dates parsed by the reader are rendered back as invariant ISO 8601 text.
                    return reader.Value is DateTimeOffset
                        ? JsonConvert.ToString((DateTimeOffset)reader.Value).Trim('"')
                        : JsonConvert.ToString((DateTime)reader.Value).Trim('"');
                default:
                    return reader.Value?.ToString();
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            string text = value as string;
            // Empty and whitespace-only strings are written as JSON null, so they do not come back
            // as strings.
            if (string.IsNullOrWhiteSpace(text))
            {
                writer.WriteNull();
                return;
            }

            string trimmed = text.TrimStart();
            // Only text whose first non-space character is [ or { is tried, and Parse checks it
            // before WriteRawValue embeds it unquoted. Example: {"a":1} is written as an object,
            // while {oops falls through and is written as a quoted string.
            if (trimmed.Length > 0 && (trimmed[0] == '[' || trimmed[0] == '{'))
            {
                try
                {
                    JToken.Parse(text);
                    writer.WriteRawValue(text);
                    return;
                }
                catch (JsonReaderException)
                {
                    // Fall through to string output for malformed JSON-like text.
                }
            }

            writer.WriteValue(text);
        }
    }
}
