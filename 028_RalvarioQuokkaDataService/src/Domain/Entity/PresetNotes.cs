/*
 * Stores a preset note under a note group in up to four language variants, together with ordering,
 * active, handling and version fields, in the presetnote table. CultureNotes resolves the text for
 * the language of the current request.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("presetnote")]
    public class PresetNotes : AbstractBuzIdEntity
    {
        [ParentIdField]
        public string NoteGroupCode { get; set; }

        public string Notes1 { get; set; }

        public string Notes2 { get; set; }

        public string Notes3 { get; set; }

        public string Notes4 { get; set; }
        public bool Active { get; set; }


        public int OrderIndex { get; set; }

        public int DealMethod { get; set; }

        public long Version { get; set; }

        public string MenuVersion { get; set; }

        /// <summary>
        /// Has no backing field and is recomputed on each read, so it follows whatever language the
        /// request in progress carries.
        /// </summary>
        public string CultureNotes
        {
            get { return GetCultureNotes(); }

        }
        /// <summary>
        /// Takes Notes2, Notes3 or Notes4 for LANG2 to LANG4 from RequestThread.CurrentLangIndex.
        /// Any other language, or a chosen variant that is blank, falls back to Notes1. For
        /// example, LANG3 with an empty Notes3 returns Notes1.
        /// </summary>
        public string GetCultureNotes()
        {
            LanguageIndexEnum item = RequestThread.CurrentLangIndex;

            string result = "";

            if (item == LanguageIndexEnum.LANG2)
            {
                result = Notes2;
            }
            else if (item == LanguageIndexEnum.LANG3)
            {
                result = Notes3;
            }
            else if (item == LanguageIndexEnum.LANG4)
            {
                result = Notes4;
            }

            if (string.IsNullOrWhiteSpace(result))
            {
                result = Notes1;
            }
            return result;
        }
    }
}
