/*
 * Carries one branch's deposit rule: Min is an int threshold, and the decimal Value is read
 * according to Type. The class only holds data and has no behaviour.
 */
namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class DepositSettingDTO
    {
        public string Id { get; set; }
        public string MerchantId { get; set; }
        public string BranchId { get; set; }
        /// <summary>
        /// 以分为单位
        /// </summary>
        public int Min { get; set; }
        /// <summary>
        /// 价值
        /// </summary>
        public decimal Value { get; set; }
        /// <summary>
        /// 1 固定金额，2 加价
        /// </summary>
        public int Type { get; set; }
    }
}
