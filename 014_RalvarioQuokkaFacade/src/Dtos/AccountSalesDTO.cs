/*
 * Extends the order service's AccountSales record with the amount deducted from the account.
 */
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class AccountSalesDTO: AccountSales
    {
       
        /// <summary>
        /// 账户被抵扣金额
        /// </summary>
        public decimal NeedPayAmount { get; set; }
    }
}
