using System;

namespace Ralvario.Infrastructure.Platform.Helper
{
    /// <summary>
    /// Signed envelope posted to the monitor server; Body holds the request data as JSON.
    /// </summary>
    public class HttpRequestEntity
    {
        public string SystemCode { get; set; }
        public string MerchantId { get; set; }
        public string BranchId { get; set; }
        public long TimeStamp { get; set; }
        public string Token { get; set; }
        public string Body { get; set; }
        public string Sign { get; set; }
    }
}
