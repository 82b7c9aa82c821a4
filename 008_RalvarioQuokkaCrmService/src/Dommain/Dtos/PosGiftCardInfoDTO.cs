/*
 * Gift card state: face value, balance and sale price as decimals, a validity term with its type
 * code, nullable activation and expiry dates, a phone, a state code with text and a branch scope
 * list. Amounts here are decimals, while settlement commands carry giftCardUseAmount as an int.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    /// <summary>
    /// 礼品卡数据
    /// </summary>
    public class PosGiftCardInfoDTO
    {
        public string MerchantId { get; set; }
        public string CardCode { get; set; }
        public decimal CardValue { get; set; }
        public decimal CardBalance { get; set; }
        public decimal SalePrice { get; set; }
        public int ValidityTerm { get; set; }
        public int ValidityTermType { get; set; }
        public DateTime? ActivationDate { get; set; }
        public DateTime? ExpireDate { get; set; }
        public string PhoneRegion { get; set; }
        public string PhoneNumber { get; set; }
        public int State { get; set; }
        public string StateDesc { get; set; }
        public List<ScopeBranchDTO> ScopeBranchList { get; set; }
    }
}
