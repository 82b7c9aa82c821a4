/*
 * Entity for the course table, holding two descriptions plus ordering and version fields.
 * CultureDescription picks one of the two descriptions according to the language of the current
 * request.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 菜品类别
    /// </summary>
    [TableName("course")]
    public class Course : AbstractBaseEntity
    {
        /// <summary>
        /// 编码
        /// </summary>
        [IdField]
        public string CourseCode { get; set; }

        /// <summary>
        /// 描述1
        /// </summary>
        public string Description1 { get; set; }

        /// <summary>
        /// 描述2
        /// </summary>
        public string Description2 { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        [OrderByField]
        public int OrderIndex { set; get; }

        /// <summary>
        /// 处理方式
        /// </summary>
        public int DealMethod { set; get; }

        /// <summary>
        /// 数据版本
        /// </summary>
        public long Version { set; get; }


        /// <summary>
        /// 菜单版本
        /// </summary>
        public string MenuVersion { set; get; }



        /// <summary>
        /// 多语言描述
        /// </summary>
        public string CultureDescription
        {
            get
            {
                // The value is recomputed on every read, so it follows the current request's
                // language rather than a stored value.
                return GetCultureDescription();
            }
        }

        /// <summary>
        /// Chooses Description2 for Thai and otherwise Description1, falling back to Description1
        /// when the chosen text is blank.
        /// </summary>
        public string GetCultureDescription()
        {
            // The language index is taken from RequestThread at the moment of the call.
            var langIndex = RequestThread.CurrentLangIndex;
            string desc = "";
            // Only Thai selects Description2; every other language starts from an empty string.
            if (langIndex == LanguageIndexEnum.Thai)
            {
                desc = Description2;
            }
            // The fallback covers non-Thai languages and a blank Description2; for example, Thai
            // with Description2 set to "  " returns Description1, which may itself be null.
            if (string.IsNullOrWhiteSpace(desc)) desc = Description1; ;
            return desc;
        }
    }
}
