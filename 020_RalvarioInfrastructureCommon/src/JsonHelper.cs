/*
 * Wraps Newtonsoft.Json to turn objects into indented JSON text and to turn JSON text back into
 * typed objects, lists or anonymous-type shapes. Both serializers build fresh settings on each
 * call and add MinifiedNumArrayConverter. The date variant also adds a fixed date format. The
 * deserializers use default settings, so the serializers' converters and date format are not
 * applied when reading.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Tools;
using System.IO;

/// <summary>
/// json与C#对象互转帮助类
/// 仅使用Newstonsoft的JsonConvert类
/// </summary>
namespace Ralvario.Infrastructure.Common;

public class JsonHelper
{
    //C#对象序列化为json字符串
    public static string SerializeObject(object o, bool ignoreNull = true)
    {
        var
            settings =
                new JsonSerializerSettings(); //序列化设置
        // When ignoreNull is true, null-valued properties are left out of the output rather than
        // written as null.
        if (ignoreNull)
            settings.NullValueHandling = NullValueHandling.Ignore;
        settings.Converters.Add(new MinifiedNumArrayConverter());
        return JsonConvert.SerializeObject(o, Formatting.Indented,
            settings); //Formatting.Indented 不压缩 Formatting.None压缩
    }

    //C#对象序列化为格式化日期类型的json字符串 yyyy-MM-dd HH:mm:ss
    public static string SerializeObjectDateFormat(object o, bool ignoreNull = true)
    {
        var
            settings =
                new JsonSerializerSettings(); //序列化设置
        if (ignoreNull)
            settings.NullValueHandling = NullValueHandling.Ignore;
        settings.Converters.Add(new MinifiedNumArrayConverter());
        IsoDateTimeConverter iso = new IsoDateTimeConverter();
        // The separators are quoted so they are literal. For example, 2024-01-05 08:30:00 is
        // written the same way on any culture.
        iso.DateTimeFormat = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";
        settings.Converters.Add(iso);
        return JsonConvert.SerializeObject(o, Formatting.Indented,
            settings); //Formatting.Indented 不压缩 Formatting.None压缩
    }

    //将json字符串反序列化为T对象
    public static T DeserializeJsonToObject<T>(string json) where T : class
    {
        var serializer = new JsonSerializer();
        var stringReader = new StringReader(json);
        // `as T` returns null, rather than throwing, when the parsed value cannot be cast to T.
        return serializer.Deserialize(new JsonTextReader(stringReader), typeof(T)) as T;
    }

    //将json字符串反序列化为T对象列表
    public static List<T> DeserializeJsonToList<T>(string json) where T : class
    {
        var serializer = new JsonSerializer();
        var stringReader = new StringReader(json);
        return serializer.Deserialize(new JsonTextReader(stringReader), typeof(List<T>)) as List<T>;
    }

    /// <summary>
    /// The anonymousTypeObject argument only supplies the target type; its values are not used in
    /// the result.
    /// </summary>
    public static T DeserializeAnonymousType<T>(string json, T anonymousTypeObject)
    {
        JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings();
        return JsonConvert.DeserializeAnonymousType(json, anonymousTypeObject, jsonSerializerSettings);
    }
}
