/*
 * Carries a customer's contact and location data and derives a single comma-joined address string
 * from its parts.
 */
using System.Text;

namespace Ralvario.Quokka.Online.Service.Dommain.OnlineOrder
{
    /// <summary>
    /// 客户地址DTO
    /// </summary>
    public class CustomerAddressDTO
    {
        /// <summary>
        /// 顾客id
        /// </summary>
        public long CustomerId { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        public string Consignee { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 邮政编码
        /// </summary>
        public string PostalCode { get; set; }

        /// <summary>
        /// 省份
        /// </summary>
        public string Province { get; set; }

        /// <summary>
        /// 城市
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// 详细地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 经度
        /// </summary>
        public double Lng { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        public double Lat { get; set; }


        /// <summary>
        /// 完整地址
        /// </summary>
        public string FullAddress
        {
            get
            {
                // Appends Address, PostalCode, City and Province in that order, each non-empty one
                // followed by a comma; whitespace-only parts pass the IsNullOrEmpty check and are
                // kept.
                StringBuilder sb = new StringBuilder();
                if (!string.IsNullOrEmpty(this.Address)) {
                    sb.Append(this.Address).Append(",");
                }
                if (!string.IsNullOrEmpty(this.PostalCode))
                {
                    sb.Append(this.PostalCode).Append(",");
                }
                if (!string.IsNullOrEmpty(this.City))
                {
                    sb.Append(this.City).Append(",");
                }
                if (!string.IsNullOrEmpty(this.Province))
                {
                    sb.Append(this.Province).Append(",");
                }
                var result = sb.ToString();
                // Strips the trailing separator; e.g. Address "12 Main St", empty PostalCode, City
                // "Springfield" and null Province give "12 Main St,Springfield". With every part
                // empty the result is an empty string, never null.
                if (!string.IsNullOrEmpty(result)) {
                    result = result.TrimEnd(',');
                }
                return result;
                
            }
            // The setter discards any value, so assigning or deserializing FullAddress has no
            // effect; it is always recomputed from the parts.
            set { }
        }
    }
}
