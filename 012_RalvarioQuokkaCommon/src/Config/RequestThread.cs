using System.Threading;

namespace Ralvario.Quokka.Common.Config
{
    /// <summary>
    /// Language of the request being served, set from its Accept-Language header. The value flows
    /// with the request's async calls; where none was set, the first language applies.
    /// </summary>
    public static class RequestThread
    {
        private static readonly AsyncLocal<LanguageIndexEnum?> langIndex = new AsyncLocal<LanguageIndexEnum?>();

        public static LanguageIndexEnum CurrentLangIndex => langIndex.Value ?? LanguageIndexEnum.language1;

        /// <summary>
        /// Takes the first non-blank culture, most preferred first, and looks up its language
        /// column in QuokkaStaticConfig.LanguageCondSettings; an unknown culture reads the first.
        /// </summary>
        public static void SetLanguage(string[] acceptLanguages)
        {
            var index = LanguageIndexEnum.language1;
            var settings = QuokkaStaticConfig.LanguageCondSettings;
            if (settings != null && acceptLanguages != null)
            {
                foreach (var culture in acceptLanguages)
                {
                    if (!string.IsNullOrWhiteSpace(culture))
                    {
                        index = settings.GetLangIndex(culture.Trim());
                        break;
                    }
                }
            }
            langIndex.Value = index;
        }

        public static bool IsDefaultLanguage()
        {
            return CurrentLangIndex == LanguageIndexEnum.language1;
        }
    }
}
