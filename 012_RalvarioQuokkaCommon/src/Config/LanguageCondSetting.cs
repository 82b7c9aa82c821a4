/*
 * Maps culture names such as "zh-TW" to a language index, with entries added from comma- or
 * semicolon-separated lists. GetLangIndex first tries an exact case-insensitive match, then
 * retries with the part before the first hyphen. It falls back to LanguageIndexEnum.First when
 * nothing matches or when no list has been set.
 */
namespace Ralvario.Quokka.Common.Config
{
    /// <summary>
    /// 语言环境设置 支持同语言简体繁体
    /// </summary>
    public class LanguageCondSetting
    {
        public IList<LanguageCond> LanguageConds { get; set; }

        public LanguageIndexEnum GetLangIndex(string cultureName)
        {
            if (LanguageConds != null)
            {
                var langCond = LanguageConds.FirstOrDefault(x => x.CultureName.Equals(cultureName, StringComparison.OrdinalIgnoreCase));
                if (langCond != null)
                    return langCond.LangIndex;
                else
                {
                    if (cultureName.Contains("-"))
                    {
                        // For "zh-Hant-TW" the retry name is "zh"; a leading hyphen as in "-TW"
                        // yields "TW", because empty entries are removed before taking the first
                        // piece.
                        var na = cultureName.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries)[0];
                        langCond = LanguageConds.FirstOrDefault(x => x.CultureName.Equals(na, StringComparison.OrdinalIgnoreCase));
                        if (langCond != null)
                            return langCond.LangIndex;
                    }

                }

            }
            return LanguageIndexEnum.First;
        }

        /// <summary>
        ///  将逗号或分号分隔的多个语言列表添加到LanguageConds的方法
        /// </summary>
        /// <param name="langIndex">语言类型</param>
        /// <param name="cultureNames">语言列表</param>
        public void AddLangConds(LanguageIndexEnum langIndex, string cultureNames)
        {
            // A null or blank list returns early and leaves LanguageConds as it was, even when it
            // is still null.
            if (string.IsNullOrWhiteSpace(cultureNames))
                return;

            // 初始化集合
            if (LanguageConds == null)
                LanguageConds = new List<LanguageCond>();

            // 分割字符串并添加到集合中
            var cultureArray = cultureNames.Split(new[] { ',', ';' });
            // Pieces are stored exactly as split, without trimming, so "en, fr" stores " fr" and
            // ",," adds empty names; duplicates are kept, and GetLangIndex uses whichever was
            // added first.
            foreach (string cultureName in cultureArray)
            {
                LanguageConds.Add(new LanguageCond()
                {
                    LangIndex = langIndex,
                    CultureName = cultureName
                });
            }
        }
    }

    public class LanguageCond
    {
        /// <summary>
        /// 语言下标
        /// </summary>
        public LanguageIndexEnum LangIndex { get; set; }
        /// <summary>
        /// 本地化编码
        /// </summary>
        public string CultureName { get; set; }
    }
}
