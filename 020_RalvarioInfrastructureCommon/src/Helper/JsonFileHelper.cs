/*
 * Reads and writes objects as JSON files through Newtonsoft.Json.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;


namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// Json文件帮助类
    /// </summary>
    public class JsonFileHelper
    {
        /// <summary>
        /// 读取文件反序列化
        /// </summary>
        public static T ReadSetting<T>(string configFilePath)
        {
            // A missing file is not an error: it yields default(T), which is null for reference
            // types, while malformed JSON still throws from deserialization.
            if (!File.Exists(configFilePath))
            {
                return default(T);
            }
            else
            {
                var context = File.ReadAllText(configFilePath);
                var model = JsonConvert.DeserializeObject<T>(context);
                return model;
            }
        }
        /// <summary>
        /// 序列化写入文件
        /// </summary>
        public static void WriteSetting(string configFilePath, object obj)
        {
            // The empty file created here is overwritten at once; the containing directory must
            // already exist, or the FileStream constructor throws.
            if (!File.Exists(configFilePath))
            {
                var fileScales = new FileStream(configFilePath, FileMode.Create, FileAccess.ReadWrite);
                fileScales.Close();
            }
            File.WriteAllText(configFilePath, JsonConvert.SerializeObject(obj, Formatting.Indented));
        }
    }
}
