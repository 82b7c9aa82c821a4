/*
 * Holds the order head together with its menu items, categories, receipts and payment methods as
 * one set of inputs for printing a bill. It contains no logic.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.Bill;

public class BillPrintSourceData
{
    public OrderHead OrderHead { get; set; }
    public IEnumerable<MenuItem> MenuItems { get; set; }
    public IEnumerable<MenuCategory> MenuCategories { get; set; }
    public IEnumerable<RecvAcct> RecvAccts { get; set; }
    public IEnumerable<PaymentMethod> PaymentMethods { get; set; }
}
