/*
 * Builds a menu snapshot for WMS from the menu group, category and item services, and forwards
 * sales-order time-range queries to the WMS service. All four services come from Ninject property
 * injection.
 */
using Ninject;
using System.Linq;
using System.Net.Http;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Query.Service.Application;
using Ralvario.Quokka.Query.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Report
{
    public class WmsFacade
    {
        [Inject]
        public IMenuGroupService MenuGroupService { set; get; }

        [Inject]
        public IMenuCategoryService MenuCategoryService { set; get; }

        [Inject]
        public IMenuItemService MenuItemService { set; get; }

        [Inject]
        public IWmsService WmsService { get; set; }

        public WmsMenuInfo GetMenuInfo()
        {
            // Groups and categories are mapped in full, but items are filtered before mapping.
            var wmsMenu = new WmsMenuInfo();

            //menu groups
            var groups = MenuGroupService.ListAll();
            wmsMenu.MenuGroups = EntityUtils.MapperList<MenuGroup, WmsMenuGroup>(groups);

            //menu category
            var categories = MenuCategoryService.ListAll();
            wmsMenu.MenuCategories = EntityUtils.MapperList<MenuCategory, WmsMenuCategory>(categories);

            //menu items
            var items = MenuItemService.ListAllMenuItems();
            // Drops items whose SubCategory flag is set; only the remaining items are mapped into
            // the snapshot.
            wmsMenu.MenuItems = EntityUtils.MapperList<MenuItem, WmsMenuItem>(items.Where(x => !x.SubCategory));

            return wmsMenu;
        }

        /// <summary>
        /// list all sales order
        /// </summary>
        /// <param name="saleOrderQueryReq"></param>
        /// <returns></returns>
        public WmsOrderInfo ListSaleOrders(WmsSaleOrderQueryReq saleOrderQueryReq)
        {
            // Only the start and end times of the request are passed on.
            return WmsService.ListSaleOrders(saleOrderQueryReq.StartTime, saleOrderQueryReq.EndTime);
        }

    }
}
