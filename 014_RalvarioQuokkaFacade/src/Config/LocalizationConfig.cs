using System.Globalization;

namespace Ralvario.Quokka.Facade.Config
{
    /// <summary>
    /// The server's message texts are kept in English resources, and each request picks its
    /// language column from its Accept-Language header (RequestThread). Initialize makes every
    /// thread read the resources in English, whatever the host's own language.
    /// </summary>
    public static class LocalizationConfig
    {
        public static void Initialize()
        {
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("en");
        }
    }
}
