/*
 * Generic Huepay envelope that wraps a typed data payload with a code and a message.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class HuepayResp<T>
    {
        /// <summary>
        /// 00000000 成功
        /// </summary>
        public string code { get; set; }

        public string msg { get; set; }

        public T data { get; set; }

        public bool IsSuccess()
        {
            return this.code == "00000000";
        }

        /// <summary>
        /// Looser than IsSuccess because it also accepts "200"; a null code passes neither check.
        /// </summary>
        public bool RequestSuccess()
        {
            return this.code == "200" || this.code == "00000000";
        }
    }
}
