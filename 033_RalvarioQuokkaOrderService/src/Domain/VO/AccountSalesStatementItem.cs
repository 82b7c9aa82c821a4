namespace Ralvario.Quokka.Order.Service.Domain.VO
{
    /// <summary>
    /// One line of an account statement: a sale or a payment, with its amount due in cents.
    /// </summary>
    public class AccountSalesStatementItem
    {
        public string orderNo { get; set; }

        public string orderDate { get; set; }

        public int dueAmount { get; set; }
    }
}
