/*
 * Holds the inputs for printing a job list: one order head and table set, the order items, and the
 * menu items, categories, ingredients and courses supplied with them.
 */
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.JobList;

public class JobListPrintSourceData
{
    public AbstractOrderHead OrderHead { get; set; }
    public TableSet TableSet { get; set; }
    public IEnumerable<OrderItem> OrderItems { get; set; }
    public IEnumerable<MenuItem> MenuItems { get; set; }
    public IEnumerable<MenuCategory> Categories { get; set; }
    public IEnumerable<IngredientsInfo> Ingredients { get; set; }
    public IEnumerable<Course> Courses { get; set; }
}
