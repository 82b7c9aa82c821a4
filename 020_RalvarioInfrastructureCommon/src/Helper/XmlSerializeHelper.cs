using System.IO;
using System.Xml.Serialization;

namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// Xml 字符串序列化帮助类: turns an object into XML text and XML text back into an object,
    /// without touching files (see XmlFileHelper for that).
    /// </summary>
    public class XmlSerializeHelper
    {
        /// <summary>
        /// Serializes by the object's runtime type, so a derived request keeps its own fields.
        /// </summary>
        public static string Serializer(object obj)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Null or blank text gives default(T); invalid XML throws.
        /// </summary>
        public static T Deserialize<T>(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return default(T);
            }
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
