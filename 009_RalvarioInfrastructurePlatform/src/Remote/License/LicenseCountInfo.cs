/*
 * Per-product license count built by LicenseParser; the count is zero for an expired entry.
 */
namespace Ralvario.Infrastructure.Platform.Remote.License
{
    public class LicenseCountInfo
    {
        public string ProductCode { get; set; }
        public int LicenseCount { get; set; }
        /// <summary>
        /// 接口字段
        /// </summary>
        public string PriceProductType { get; set; }
    }
}
