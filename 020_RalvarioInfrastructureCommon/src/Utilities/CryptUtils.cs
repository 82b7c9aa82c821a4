/*
 * Builds signature strings and hashes them. Parameters from several kinds of container are sorted
 * by key, rendered as "key=value" pairs joined by "&" with empty values dropped, then "&" plus a
 * suffix is appended, and the whole text is MD5-hashed to lowercase hex. Objects first pass
 * through ToMap, which uses reflection. The string-pair and dictionary overloads sort keys
 * ordinally, while the NameValueCollection overload uses the default culture-aware sort, so the
 * same keys can come out in a different order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Ralvario.Infrastructure.Common.Utilities;

public class CryptUtils
{
    /// <summary>
    ///     给字符串进行MD5编码
    /// </summary>
    /// <param name="txt"></param>
    /// <returns></returns>
    public static string GenerateMD5(string txt)
    {
        // 创建MD5对象
        using MD5 md5 = MD5.Create();

        // 将当前字符串转换成字节数组
        byte[] buffer = Encoding.Default.GetBytes(txt);

        // 加密
        byte[] bufferCrypted = md5.ComputeHash(buffer);

        // 将加密之后的字节数组转换成字符串进行返回
        StringBuilder strBul = new StringBuilder();
        for (int i = 0; i < bufferCrypted.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, so the 16-byte digest gives a
            // 32-character string.
            strBul.Append(bufferCrypted[i].ToString("x2"));
        }

        return strBul.ToString();
    }

    /// <summary>
    ///     生成MD5。
    /// </summary>
    /// <param name="kv">参数</param>
    /// <param name="suffix">拼接在参数串之后的后缀</param>
    /// <returns>生成MD5。</returns>
    public static string GenerateMD5(IEnumerable<KeyValuePair<string, string>> kv, string suffix)
    {
        var signstring = GetSortString(kv);
        // For example, pairs {b=2, a=1} with suffix "k" hash "a=1&b=2&k". With no usable pairs,
        // only "k" is hashed, with no leading "&".
        return GenerateMD5(string.IsNullOrEmpty(signstring) ? suffix : signstring + "&" + suffix);
    }

    public static string GenerateMD5(NameValueCollection kv, string suffix)
    {
        var signstring = GetParamSortString(kv);
        return GenerateMD5(string.IsNullOrEmpty(signstring) ? suffix : signstring + "&" + suffix);
    }

    public static string GenerateMD5(object entity, string suffix)
    {
        // A null entity makes ToMap return null, which gives an empty parameter string, so only
        // the suffix is hashed.
        return GenerateMD5(ToMap(entity), suffix);
    }

    public static string GenerateMD5(IDictionary<string, object> kv, string suffix)
    {
        var signstring = GetParamSortString(kv);
        return GenerateMD5(string.IsNullOrEmpty(signstring) ? suffix : signstring + "&" + suffix);
    }

    /// <summary>
    ///     把对象转为 dictionary 格式
    ///     dictionary 对象返回本身
    /// </summary>
    /// <param name="o"></param>
    /// <returns></returns>
    public static Dictionary<string, object> ToMap(object o)
    {
        if (o == null) return null;
        // A Dictionary<string, object> is returned as the same instance, not a copy, so changes to
        // the result affect the caller's dictionary.
        if (o is Dictionary<string, object> map) return map;
        if (o is System.Collections.IDictionary od)
        {
            Dictionary<string, object> converted = new Dictionary<string, object>();
            foreach (System.Collections.DictionaryEntry e in od)
                converted[e.Key.ToString()] = e.Value;
            return converted;
        }

        Dictionary<string, object> dict = new Dictionary<string, object>();
        // Only public instance properties with a public getter are read. Their values are taken
        // through the getter at call time.
        PropertyInfo[] ps = o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
        foreach (PropertyInfo pi in ps)
        {
            MethodInfo mi = pi.GetGetMethod();
            if (mi != null && mi.IsPublic)
                dict.Add(pi.Name, mi.Invoke(o, new object[] { }));
        }

        return dict;
    }

    /// <summary>
    ///     使用NameValueCollection进行参数的组合排序
    /// </summary>
    /// <param name="paramsMap">参数集合</param>
    /// <returns>排序后的参数字符串</returns>
    public static string GetParamSortString(NameValueCollection paramsMap)
    {
        if (paramsMap == null || paramsMap.Count == 0)
        {
            return "";
        }

        string[] akeys = paramsMap.AllKeys;
        // This sort uses the current culture, unlike the ordinal sort in the other overloads. For
        // example, keys "B" and "a" sort as "a,B" here but as "B,a" ordinally, because 'B' is 66
        // and 'a' is 97.
        Array.Sort(akeys);
        StringBuilder sb = new StringBuilder();
        foreach (string pkey in akeys)
        {
            // NameValueCollection.Get joins several values stored under one key with commas, so a
            // key added twice yields a single "x=1,2" pair.
            object value = paramsMap.Get(pkey);
            // A key whose value is null or empty is dropped entirely, leaving neither the key nor
            // "=".
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                string valueitem = value.ToString();
                if (value is List<int>)
                    valueitem = JsonConvert.SerializeObject(value);
                sb.Append(pkey + "=" + valueitem + "&");
            }
        }

        var ret = sb.ToString();
        // Removes the trailing "&" left by the loop. If every value was empty, the result is "".
        return ret.Length > 0 ? ret.Substring(0, ret.Length - 1) : "";
    }

    public static string GetParamSortString(IDictionary<string, object> paramsMap)
    {
        if (paramsMap == null || paramsMap.Count == 0)
        {
            return "";
        }

        string[] akeys = paramsMap.Select(x => x.Key).ToArray();

        Array.Sort(akeys, string.CompareOrdinal);
        StringBuilder sb = new StringBuilder();
        foreach (string pkey in akeys)
        {
            paramsMap.TryGetValue(pkey, out var value);
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                string valueitem = value.ToString();
                // Only values whose generic definition is List<> are rendered as JSON, with null
                // items skipped. For example, a List<int> of 1 and 2 becomes "[1,2]".
                if (value.GetType().IsGenericType &&
                    value.GetType().GetGenericTypeDefinition().IsAssignableFrom(typeof(List<>)))
                {
                    valueitem = JsonConvert.SerializeObject(value, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });
                }

                // Lowercases booleans so True is rendered as "true", matching JSON-style
                // signatures.
                if (value is bool)
                    valueitem = valueitem.ToString().ToLower();
                sb.Append(pkey + "=" + valueitem + "&");
            }
        }

        var ret = sb.ToString();
        return ret.Length > 0 ? ret.Substring(0, ret.Length - 1) : "";
    }

    private static string GetSortString(IEnumerable<KeyValuePair<string, string>> paramsMap)
    {
        // Count() enumerates the sequence once here, and it is enumerated again for the keys and
        // for each lookup.
        if (paramsMap == null || paramsMap.Count() == 0)
        {
            return "";
        }

        string[] akeys = paramsMap.Select(x => x.Key).ToArray();

        Array.Sort(akeys, string.CompareOrdinal);
        StringBuilder sb = new StringBuilder();
        foreach (string pkey in akeys)
        {
            // The lookup takes the first pair with the key, so a key that appears twice emits the
            // first value twice, for example "a=1&a=1".
            object value = paramsMap.Where(x => x.Key == pkey).FirstOrDefault().Value;
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                string valueitem = value.ToString();
                if (value is List<int>)
                    valueitem = JsonConvert.SerializeObject(value);
                sb.Append(pkey + "=" + valueitem + "&");
            }
        }

        var ret = sb.ToString();
        return ret.Length > 0 ? ret.Substring(0, ret.Length - 1) : "";
    }
}
