/*
 * Declares the operations on links between category names and menu item codes, added to the
 * generic members of IBaseService. CategoryMenuItemService implements them by handing each call to
 * its repository.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using System.Collections.Generic;
using System.Data;

namespace Ralvario.Quokka.Product.Service.Application
{
    public interface ICategoryMenuItemService : IBaseService<CategoryMenuItem>
    {
        CategoryMenuItem GetCategoryMenuItem(string category, string itemCode);

        IEnumerable<CategoryMenuItem> CategoryMenuItems(string itemCode);
        
        void UpdateOrderIndex(string category, string itemCode, int index);

        IEnumerable<CategoryMenuItem> ListByCateogry(string cateogry);

        IEnumerable<CategoryMenuItem> ListByCateogries(List<string> cateogryList);

        void UpdateCategory(string oldCategory, string newCateogry);


        /// <summary>
        /// Same lookup as the two-argument overload, but it runs on a connection the caller
        /// supplies.
        /// </summary>
        CategoryMenuItem GetCategoryMenuItem(string category, string itemCode,IDbConnection cn);



    }
}
