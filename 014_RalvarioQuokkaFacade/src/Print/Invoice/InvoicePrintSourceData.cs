/*
 * Bundles the menu items, categories, RecvAcct records, payment methods and order head that
 * invoice printing reads from.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.Invoice
{
  public class InvoicePrintSourceData
  {
    public IEnumerable<MenuItem> MenuItems { get; set; }
    public IEnumerable<MenuCategory> MenuCategories { get; set; }
    public IEnumerable<RecvAcct> RecvAccts { get; set; }
    public IEnumerable<PaymentMethod> PaymentMethods { get; set; }
    public OrderHead OrderHead { get; set; }
  }
}
