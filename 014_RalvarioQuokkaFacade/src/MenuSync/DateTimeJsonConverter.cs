/*
 * Serves as a Newtonsoft.Json converter that stores DateTime values as Unix timestamps in
 * milliseconds. Reading passes through values the reader already parsed as DateTime and otherwise
 * parses the token text as a millisecond count, returning local time. Writing performs the reverse
 * subtraction and emits an integer.
 */
using System;
using Newtonsoft.Json;

namespace Ralvario.Quokka.Facade.MenuSync
{

    public class DateTimeJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime);
        }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null reader or a JSON null token yields null rather than a DateTime.
            if (reader == null || reader.Value == null)
            {
                return null;
            }
            if (Type.GetTypeCode(reader.Value.GetType()) == TypeCode.DateTime)
            {
                return reader.Value;
            }

            // For example, "1500" becomes the epoch plus 1.5 seconds; non-numeric text makes
            // long.Parse throw.
            long timestamp = long.Parse(reader.Value.ToString());
            DateTime dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dt1970 = dt1970.AddMilliseconds(timestamp);
            // The result has Local kind, so callers receive local time, not UTC.
            return dt1970.ToLocalTime();
        }
        /// <summary>
        /// Writes a Unix timestamp in whole milliseconds, as reading expects.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            long result;
            if (value is DateTime dtValue)
            {
                // Local values are converted to UTC before the UTC epoch is subtracted.
                DateTime dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Values of Unspecified kind are subtracted as they stand, so they are treated as
                // UTC.
                TimeSpan ts = (dtValue.Kind == DateTimeKind.Local ? dtValue.ToUniversalTime() : dtValue) - dt1970;
                // Times before the epoch are written as 0, never as a negative number.
                if (ts.TotalSeconds < 0)
                {
                    result = 0;
                }
                else
                {
                    // The cast drops any fraction, so 1.9 ms is written as 1.
                    result = (long)ts.TotalMilliseconds;
                }
            }
            else
            {
                // Anything that is not a DateTime throws, including a null value.
                throw new System.Exception("time format error .2");
            }
            writer.WriteValue(result);
        }
    }

}
