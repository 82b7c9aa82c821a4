/*
 * Holds member-grade prices for one menu item, keyed by item code and grade id, with four optional
 * price values.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class MenuItemMemberPriceDTO
    {
        public string MenuItemCode { get; set; }
        public long MemberGradeId { get; set; }
        public decimal? MemberPrice { get; set; }
        public decimal? MemberPrice1 { get; set; }
        public decimal? MemberPrice2 { get; set; }
        public decimal? MemberPrice3 { get; set; }
    }
}
