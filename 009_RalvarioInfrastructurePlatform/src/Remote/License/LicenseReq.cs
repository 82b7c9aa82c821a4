/*
 * License request for a merchant branch, carrying the new and old machine codes and the product
 * codes asked for.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Infrastructure.Platform.Remote.License
{
    public class LicenseReq
    {
        public string MerchantId { get; set; }
        public string BranchId { get; set; }
        /// <summary>
        /// 新机器机身码
        /// </summary>
        public String TargetCode { get; set; }
        /// <summary>
        /// 旧机器机身码
        /// </summary>
        public String OldTargetCode { get; set; }
        public IEnumerable<string> ProductList { get; set; }
    }
}
