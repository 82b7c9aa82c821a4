using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Infrastructure.Platform.Helper
{
    /// <summary>
    /// Signs a request envelope with the system key.
    /// </summary>
    public class HttpRequestSignHelper
    {
        /// <summary>
        /// Sign is the MD5 of the other non-empty fields sorted by name (name=value joined by "&amp;"),
        /// followed by "&amp;" and the system key. The same entity is returned.
        /// </summary>
        public static HttpRequestEntity ConvertSign(HttpRequestEntity entity, string systemKey)
        {
            entity.Sign = null;
            entity.Sign = CryptUtils.GenerateMD5(entity, systemKey);
            return entity;
        }
    }
}
