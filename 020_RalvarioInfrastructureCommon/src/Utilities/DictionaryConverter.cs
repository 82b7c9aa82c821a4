/*
 * Parses JSON text into plain nested .NET values: objects become Dictionary<string, object>,
 * arrays become List<object>, and scalars become their raw values.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ralvario.Infrastructure.Common.Utilities;

public class DictionaryConverter
{
    public static dynamic Deserialize(string json)
    {
        return ToObject(JToken.Parse(json));
    }

    private static object ToObject(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                return token.Children<JProperty>()
                    .ToDictionary(prop => prop.Name, prop => ToObject(prop.Value));
            case JTokenType.Array:
                return token.Select(ToObject).ToList();
            default:
                // A JSON null yields null, and integers come back as the numeric type Newtonsoft
                // chose, typically long.
                return ((JValue)token).Value;
        }
    }
}
