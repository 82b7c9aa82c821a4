namespace Ralvario.Quokka.Common.Config
{
    /// <summary>
    /// Which of the four language columns (Name1..Name4, Notes1..Notes4) a culture reads.
    /// </summary>
    public enum LanguageIndexEnum
    {
        language1 = 1,
        language2 = 2,
        language3 = 3,
        language4 = 4,
        // Other spellings used by callers.
        First = language1,
        LANG2 = language2,
        LANG3 = language3,
        LANG4 = language4,
        // Thai is kept in the second language column.
        Thai = language2,
    }
}
