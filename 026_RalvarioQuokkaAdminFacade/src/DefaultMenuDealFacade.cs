/*
 * Reads and replaces the default menu deals as one container split into audit and kids lists.
 * GetContainer loads every deal, fetches the matching menu items in a single batch call, and fills
 * in each description. UpdateContainer removes every stored deal and then adds one new deal per
 * DTO in the container, so the container passed in becomes the entire stored set.
 */
using Ninject;
using System.Linq;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Product.Service.Application;

namespace Ralvario.Quokka.Admin.Facade
{
    public class DefaultMenuDealFacade : BaseSetupFacade<IDefaultMenuDealService, DefaultMenuDealDTO, DefaultMenuDeal>, ISetupFacade<DefaultMenuDealDTO>
    {
        [Inject]
        public IDefaultMenuDealService DefaultMenuDealService { get; set; }

        [Inject]
        public IMenuItemService MenuItemService { get; set; }

        /// <summary>
        /// ItemDescription comes from the first menu item whose ItemCode equals the deal's
        /// MenuItemCode, and stays unset when there is no match. Deals of any type other than
        /// AuditMenu or KidsMenu are left out of both lists.
        /// </summary>
        public MenuDealContainer GetContainer()
        {
            var menuDeals = GetService().ListAll();
            var dtos = EntityUtils.MapperList<DefaultMenuDeal, DefaultMenuDealDTO>(menuDeals);
            var menuDealCodes = menuDeals.Select(x => x.MenuItemCode).ToList();
            var items = MenuItemService.ListByItemCodes(menuDealCodes);
            foreach(var dto in dtos)
            {
                var menu = items.Where(x => x.ItemCode == dto.MenuItemCode).FirstOrDefault();
                if(menu!= null)
                {
                    dto.ItemDescription = menu.CultureDescription;
                }
            }

            return new MenuDealContainer()
            {
                AuditDefaultMenus = dtos.Where(x => x.DealType == Ralvario.Quokka.Data.Service.Domain.Enums.DefaultMenuDealTypeEnum.AuditMenu).ToList(),
                KidsDefaultMenus=dtos.Where(x=>x.DealType== Ralvario.Quokka.Data.Service.Domain.Enums.DefaultMenuDealTypeEnum.KidsMenu).ToList()
            };
        }

        /// <summary>
        /// For example, a container with two audit entries and one kids entry removes all existing
        /// deals and then adds three. A container whose lists are both null or empty removes
        /// everything and adds nothing.
        /// </summary>
        public void UpdateContainer(MenuDealContainer container)
        {
            var items=GetService().ListAll();
            foreach(var item in items)
            {
                GetService().RemoveById(item);
            }
            if (container.AuditDefaultMenus != null && container.AuditDefaultMenus.Count > 0)
            {
                foreach (var auditMenu in container.AuditDefaultMenus)
                {
                    // DealType is taken from the list the DTO came from, not from the DTO's own
                    // DealType. CreatedAt and UpdatedAt are both set to the current time, and the
                    // DTO's ItemDescription and timestamps are not stored.
                    var entity = new DefaultMenuDeal()
                    {
                        DealType = Ralvario.Quokka.Data.Service.Domain.Enums.DefaultMenuDealTypeEnum.AuditMenu,
                        MenuItemCode = auditMenu.MenuItemCode,
                        CreatedAt = DateUtils.NowTime,
                        UpdatedAt = DateUtils.NowTime
                    };
                    GetService().Add(entity);
                }
            }
            if (container.KidsDefaultMenus != null && container.KidsDefaultMenus.Count > 0)
            {
                foreach (var kidsMenu in container.KidsDefaultMenus)
                {
                    var entity = new DefaultMenuDeal()
                    {
                        DealType = Ralvario.Quokka.Data.Service.Domain.Enums.DefaultMenuDealTypeEnum.KidsMenu,
                        MenuItemCode = kidsMenu.MenuItemCode,
                        CreatedAt = DateUtils.NowTime,
                        UpdatedAt = DateUtils.NowTime
                    };
                    GetService().Add(entity);
                }
            }
        }
    }
}
