/*
 * Picks the text for the current request's language from up to four candidates. language2 to
 * language4 select text2 to text4. language1, any other index, and a blank pick all fall back to
 * text1.
 */
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 按当前请求的语言，从实体的多语言字段中取文本；该语言为空时回退到第一语言。
    /// </summary>
    internal static class CultureText
    {
        public static string Pick(string text1, string text2, string text3 = null, string text4 = null)
        {
            string result = null;
            switch (RequestThread.CurrentLangIndex)
            {
                case LanguageIndexEnum.language2:
                    result = text2;
                    break;
                case LanguageIndexEnum.language3:
                    result = text3;
                    break;
                case LanguageIndexEnum.language4:
                    result = text4;
                    break;
            }
            // Whitespace counts as empty, so Pick("Soup", "  ") under language2 returns "Soup".
            // text1 is returned as it is, even when it is itself null or blank.
            return string.IsNullOrWhiteSpace(result) ? text1 : result;
        }
    }
}
