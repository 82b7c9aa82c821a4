/*
 * Plain settings object carrying one string, HttplistenPrefixes.
 */
namespace Ralvario.Kangaroo.Sync.Common.Config
{
    public class QuokkaAppConfig
    {
        public string HttplistenPrefixes { get; set; }
    }
}
