/*
 * Request for applying member-grade prices to an existing order: the order number, the target
 * grade id, and per-item new price, optional pre-upgrade original price and the member-price flag
 * keyed by IDNo.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Request
{
    public class ApplyMemberPriceReq
    {
        public string OrderNo { get; set; }
        /// <summary>会员等级 Id；升到该等级时覆盖未减价的 sale/discount 来源明细价格。</summary>
        public long MemberGradeId { get; set; }
        public List<ApplyMemberPriceItem> Items { get; set; }
    }

    public class ApplyMemberPriceItem
    {
        public int IDNo { get; set; }
        public decimal Price { get; set; }
        /// <summary>升级前售价原始金额 OOP：非 null 时强制写入并可提升当前 OOP（用于重复升级取最高）。</summary>
        public decimal? OriginalPrice { get; set; }
        /// <summary>沿用会员价格（OrderItem.UsedMemberPrice）。</summary>
        public bool UsedMemberPrice { get; set; }
    }
}
