namespace Ralvario.Quokka.Common.Localization
{
    /// <summary>
    /// Languages that LocalizationResources has printing texts for.
    /// </summary>
    public static class LocalizationManager
    {
        public enum SupportedLanguage
        {
            English,
            Japanese
        }
    }
}
