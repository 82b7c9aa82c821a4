/*
 * Each entry records a card code at a merchant branch with an activity type code and its name, a
 * DateTime BuzTime and a decimal Amount.
 */
using System;

namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    /// <summary>
    /// 礼品卡历史数据
    /// </summary>
    public class PosGiftCardActivityDTO
    {
        public string MerchantId { get; set; }
        public string BranchId { get; set; }
        public string CardCode { get; set; }
        public int ActivityType { get; set; }
        public string ActivityTypeName { get; set; }
        public DateTime BuzTime { get; set; }
        public decimal Amount { get; set; }
    }
}
