/*
 * Holds the fields shared by channel responses: return and result codes, a message, and an error
 * description.
 */
using Newtonsoft.Json;
using System;

namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class BaseResp
    {
        public string return_code { get; set; }

        public string result_code { get; set; }

        public string return_msg { get; set; }

        /// <summary>
        /// API调用是否成功
        /// </summary>
        /// <returns></returns>
        public bool RequestSuccess()
        {
            // Only return_code is checked, case-sensitively, against "SUCCESS", and null gives
            // false. result_code is ignored, so a successful call can still carry a failed
            // business result.
            if("SUCCESS".Equals(this.return_code))
            {
                return true;
            }
            return false;
        }

        public string err_code_des { get; set; }
    }
}
