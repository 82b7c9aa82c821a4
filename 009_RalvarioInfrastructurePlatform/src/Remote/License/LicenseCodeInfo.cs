/*
 * Describes one decrypted license entry. GetEndDate converts bufferDate, not validDate, and
 * LicenseParser compares the result with today's UTC date to find expired entries.
 */
using System;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Infrastructure.Platform.Remote.License
{
    public class LicenseCodeInfo
    {
        public long validDate { set; get; }
        public long bufferDate { set; get; }
        public int peripheralNumbers { set; get; }
        public string targetCode { set; get; }
        public string productCode { get; set; }
        /// <summary>
        /// 接口字段
        /// </summary>
        public string PriceProductType { get; set; }

        public DateTime GetEndDate()
        {
            return DateUtils.ConvertLongToDateTime(this.bufferDate);
        }
    }
}
