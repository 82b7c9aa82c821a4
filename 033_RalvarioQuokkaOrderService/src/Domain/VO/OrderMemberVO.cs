namespace Ralvario.Quokka.Order.Service.Domain.VO
{
    /// <summary>
    /// A bill number and the member code on it.
    /// </summary>
    public class OrderMemberVO
    {
        public string OrderNo { get; set; }

        public string MemberID { get; set; }
    }
}
