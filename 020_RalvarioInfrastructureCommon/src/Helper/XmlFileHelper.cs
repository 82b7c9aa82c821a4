using System;
using System.IO;
using System.Xml.Serialization;

namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// Xml文件帮助类
    /// </summary>
    public class XmlFileHelper
    {
        /// <summary>
        /// Xml 序列化
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="obj">实体类</param>
        /// <param name="path">保存路径</param>
        /// <returns>是否保存成功</returns>
        public static bool Serializer<T>(object obj, string path)
        {
            // FileMode.Create truncates any existing file. The serializer is built for T, not for
            // obj's runtime type, so an obj that is not a T makes Serialize throw
            // InvalidOperationException.
            FileStream stream = new FileStream(path, FileMode.Create);
            XmlSerializer xmlFormat = new XmlSerializer(typeof(T));
            try
            {
                xmlFormat.Serialize(stream, obj);
                stream.Close();
            }
            catch (InvalidOperationException)
            {
                throw;
            }
            finally
            {
                stream.Close();
            }
            // Whenever the call returns it returns true. Failures surface only as exceptions,
            // never as false.
            return true;
        }

        /// <summary>
        /// Xml 反序列化
        /// </summary>
        /// <typeparam name="T">实体类</typeparam>
        /// <param name="path">Xml文件路径</param>
        /// <returns>实体类</returns>
        public static T Deserializer<T>(string path)
        {
            try
            {
                // The file is opened for reading only. A
                // missing file or invalid XML throws, and the exception is rethrown unchanged.
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlSerializer xmlFormat = new XmlSerializer(typeof(T));
                    T ent = (T)xmlFormat.Deserialize(stream);
                    stream.Close();
                    return ent;
                }
            }
            catch (InvalidOperationException)
            {
                throw;
            }
            catch (FileNotFoundException)
            {
                throw;
            }
        }
    }
}
