/*
 * A Newtonsoft.Json settings preset: DateTime values use unspecified zone handling, null members
 * are left out, reference loops are skipped instead of throwing, and member names keep their
 * declared casing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Ralvario.Quokka.Api.Models
{
    public class CustomJsonSerializerSettings : JsonSerializerSettings
    {
        public CustomJsonSerializerSettings()
        {
            DateTimeZoneHandling = DateTimeZoneHandling.Unspecified;
            NullValueHandling = NullValueHandling.Ignore;
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            ContractResolver = new DefaultContractResolver();
        }
    }
}
