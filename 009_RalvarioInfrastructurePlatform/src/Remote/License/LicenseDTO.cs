/*
 * Verification result holding an optional license id and the returned license code.
 */
namespace Ralvario.Infrastructure.Platform.Remote.License
{
    public class LicenseDTO
    {
        public long? LicenseId { get; set; }
        public string LicenseCode { get; set; }
    }
}
