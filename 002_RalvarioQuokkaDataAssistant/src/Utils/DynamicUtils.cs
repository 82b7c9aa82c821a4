/*
 * Extension method that tells whether an object has a member with the given name. It reads
 * ExpandoObject keys directly and uses reflection over properties for every other type.
 */
using System.Collections.Generic;
using System.Dynamic;

namespace Ralvario.Quokka.DataAssistant.Utils
{
    /// <summary>
    /// 动态类方法帮助类
    /// </summary>
    public static class DynamicUtils
    {
        /// <summary>
        /// 判断动态类中是否包含属性（字段）
        /// </summary>
        /// <param name="data"></param>
        /// <param name="propertyname"></param>
        /// <returns></returns>
        public static bool IsPropertyExist(this object data, string propertyname)
        {
            // An ExpandoObject stores its members in a dictionary rather than as CLR properties,
            // so reflection would not find them.
            if (data is ExpandoObject)
                return ((IDictionary<string, object>)data).ContainsKey(propertyname);
            // Only public properties match, with a case-sensitive name. Fields are not found.
            return data.GetType().GetProperty(propertyname) != null;
        }
    }
}
