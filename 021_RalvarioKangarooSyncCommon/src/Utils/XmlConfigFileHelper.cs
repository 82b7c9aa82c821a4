/*
 * Static helpers that write an object to an XML file and read one back with XmlSerializer, letting
 * serialization and file errors reach the caller.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Ralvario.Kangaroo.Sync.Common.Utils
{
    public class XmlConfigFileHelper
    {
        /// <summary>
        /// 将xmlserializer 类的序列化改成静态方法，达到随时调用反序列化，序列化。
        /// </summary>
        /// <typeparam name="T">序列化，反序列化对象的类型</typeparam>
        /// <param name="obj">要序列化的对象</param>
        /// <param name="path">序列化后保存文件路径</param>
        public static bool Serializer<T>(object obj, string path)
        {
            // FileMode.Create replaces any existing file at the path before anything is written to
            // it.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                // The serializer is built for T, not for obj's runtime type, so obj must fit what
                // T describes.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                try
                {
                    xmlSerializer.Serialize(fs, obj);
                    fs.Close();
                }
                catch (InvalidOperationException)
                {//在序列化或反序列化文档时出现错误
                    throw;
                }
            }
            // Errors surface only as exceptions, so this returns true or throws; it never returns
            // false.
            return true;
        }

        /// <summary>
        /// 将文件内容转化为对应的对象
        /// </summary>
        /// <typeparam name="T">反序列化对象的类型</typeparam>
        /// <param name="path">反序列化对象的文件路径</param>
        public static T Deserializer<T>(string path)
        {
            try
            {
                // Read-only with FileShare.Read, so other readers may hold the file open at the
                // same time.
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                    // A document whose root does not match T throws InvalidOperationException,
                    // which is rethrown unchanged below.
                    T t = (T)xmlSerializer.Deserialize(fs);
                    fs.Close();
                    return t;
                }
            }
            catch (InvalidOperationException)
            {//在序列化或反序列化文档时出现错误
                throw;
            }
            catch (FileNotFoundException)
            {//由不存在的文件引起的异常
                throw;
            }
        }
    }
}
