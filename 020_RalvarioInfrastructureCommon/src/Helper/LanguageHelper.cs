/*
 * Maps the thread's UI culture to an Accept-Language header value.
 */
using System.Threading;

namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// 语言帮助类
    /// </summary>
    public class LanguageHelper
    {
        /// <summary>
        /// 获取  "Accept-Language"
        /// </summary>
        /// <returns></returns>
        public static string GetAcceptLanguage()
        {

            // This is a case-insensitive prefix check: zh-CN or zh-TW give the Chinese value,
            // while plain zh or the invariant culture fall through to en-US.
            if (Thread.CurrentThread.CurrentUICulture.Name.ToLower().StartsWith("zh-"))
            {
                return "zh-cn,zh;";
            }
            return "en-US";
        }
    }
}
