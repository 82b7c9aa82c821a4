/*
 * Extends the common QR payment status with provider reply fields such as order IDs, integer fees,
 * currency, rate and customer info. It also lets callers test the provider return code for
 * failure.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class PaymentStatusResp : QRPayStatusResp
    {


        public string order_id { get; set; }

        public string partner_order_id { get; set; }

        public string channel_order_id { get; set; }
        
        public int total_fee { get; set; }

        public int real_fee { get; set; }

        public string currency { get; set; }

        public decimal rate { get; set; }

        public string pay_time { get; set; }

        public string settlement_date { get; set; }

        public string channel { get; set; }

        public Dictionary<string,string> customer_info { get; set; }

        /// <summary>
        /// Verify Huepay ret payment status,if pay failed, should be return devices operate fail
        /// </summary>
        /// <returns></returns>
        public bool  PayFailed()
        {
            // Only these three codes count as failed. Any other value, including null, returns
            // false, so an unknown code reads as not failed.
            return return_code == "CREATE_FAIL" || return_code == "CLOSED" || return_code == "PAY_FAIL";

        }


    }
}
