/*
 * Newtonsoft converter that only writes. It claims arrays and generic enumerables whose element
 * type, once any Nullable is unwrapped, is a listed numeric type, and writes each one unindented,
 * so its numbers stay on one line inside indented output.
 */
using System;
using System.Collections;
using System.Linq;
using Newtonsoft.Json;

namespace Ralvario.Infrastructure.Common.Tools
{
    /// <summary>
    /// Writes arrays and lists of numbers on one line inside otherwise indented JSON.
    /// </summary>
    public class MinifiedNumArrayConverter : JsonConverter
    {
        private static readonly Type[] NumberTypes =
        {
            typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal)
        };

        /// <summary>
        /// With CanRead false, Newtonsoft reads these types itself and never calls ReadJson.
        /// </summary>
        public override bool CanRead => false;

        public override bool CanConvert(Type objectType)
        {
            Type elementType = objectType.IsArray ? objectType.GetElementType()
                : objectType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(objectType) ? objectType.GetGenericArguments()[0] : null;
            // For example, List<int?> yields int? and is unwrapped to int, which matches.
            elementType = elementType == null ? null : Nullable.GetUnderlyingType(elementType) ?? elementType;
            return elementType != null && NumberTypes.Contains(elementType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A raw value still gets the writer's separators, so the surrounding JSON stays valid.
            writer.WriteRawValue(JsonConvert.SerializeObject(value, Formatting.None));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
