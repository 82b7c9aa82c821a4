/*
 * Admin setup facade for menu categories that keeps categories, their menu-group links and the
 * menu items referring to a category by name consistent. Group membership lives in
 * MenuGroupLinkCategory rows keyed by category code and group code, each with its own OrderIndex.
 * SaveCategory and Update wrap their steps in a UnitOfWork completed at the end, and both rebuild
 * link rows from the DTO's MenuGroupList. Deletion is refused while menu items still use the
 * category name.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Admin.Facade
{
    public class MenuCategorySetupFacade : BaseSetupFacade<IMenuCategoryService, MenuCategoryDTO, MenuCategory>, ISetupFacade<MenuCategoryDTO>
    {
        [Inject]
        public IMenuItemService MenuItemService { get; set; }
        [Inject]
        public IMenuCategoryRepository MenuCategoryRespository { get; set; }
        [Inject]
        public IMenuGroupLinkCategoryService MenuGroupLinkCategoryService { get; set; }
        [Inject]
        public IMenuGroupService MenuGroupService { get; set; }
        [Inject]
        public ICategoryMenuItemRepository CategoryMenuItemRepository { get; set; }
        [Inject]
        public ICategoryMenuItemService CategoryMenuItemService { get; set; }

        public override IEnumerable<MenuCategoryDTO> List()
        {
            var menuCategoryResult = GetService().ListAll(false);
            List<MenuCategoryDTO> menuCategories = new List<MenuCategoryDTO>();

            var group_categoryResult = MenuGroupLinkCategoryService.ListAll(false);
            var groupResults = MenuGroupService.ListAll(false);
            foreach (var entity in menuCategoryResult)
            {
                var groupCategoryResults = group_categoryResult.Where(x => x.CategoryCode == entity.Code);
                // ToDictionary throws ArgumentException if one category has two link rows with the
                // same group code. Here it serves only as a lookup set of group codes.
                Dictionary<string, MenuGroupLinkCategory> targetGroupCodes = groupCategoryResults.ToDictionary(x => x.MenuGroupCode);
                var menuGroups = MenuGroupDTO.MapList(groupResults.Where(x => targetGroupCodes.ContainsKey(x.Code)));
                var menuCategory = MenuCategoryDTO.Map(entity);
                menuCategory.MenuGroupList = menuGroups;
                menuCategory.SetGroupCodeByList();
                menuCategory.SetCategorGroupSort(groupCategoryResults);
                menuCategories.Add(menuCategory);
            }

            return menuCategories;
        }

        public IEnumerable<MenuCategoryReferDTO> ListRefer()
        {
            return GetService().ListAll(false).Select(x => new MenuCategoryReferDTO { CategoryCode = x.Code, CategoryName1 = x.Category, CategoryName2 = x.Category1, CultureCategory = x.CultureCategory }).ToList();
        }

        public BooleanResult SaveCategory(MenuCategoryDTO setupDTO)
        {
            using (var uow = new UnitOfWork())
            {
                // Both checks throw MessageException before anything is written: first for an
                // existing code, then for any category already using the same name.
                if (MenuCategoryRespository.GetById(setupDTO.Code) != null)
                {
                    throw new Common.MessageException(string.Format("Category code:{0} is exist", setupDTO.Code));
                }
                if (MenuCategoryRespository.CountByCategory(setupDTO.Category) > 0)
                {
                    throw new Common.MessageException(string.Format("Category:{0} is exist", setupDTO.Category));
                }
                // For each submitted group, any existing link for that group and this code is
                // deleted before a fresh one is added with the group's OrderIndex. Resubmitting a
                // group therefore does not duplicate it.
                Add(setupDTO);
                if (setupDTO.MenuGroupList != null && setupDTO.MenuGroupList.Count() > 0)
                {
                    foreach (var groupItem in setupDTO.MenuGroupList)
                    {
                        MenuGroupLinkCategoryService.DeleteByCategoryCode(groupItem.Code, setupDTO.Code);
                        var entity = new MenuGroupLinkCategory();
                        entity.CategoryCode = setupDTO.Code;
                        entity.MenuGroupCode = groupItem.Code;
                        entity.OrderIndex = groupItem.OrderIndex;
                        entity.CreatedAt = DateUtils.LocalTime;
                        entity.UpdatedAt = DateUtils.LocalTime;
                        MenuGroupLinkCategoryService.Add(entity);
                    }
                }
                uow.Complete();
            }
            return BooleanResult.Value(true);
        }

        public MenuCategoryDTO GetOneCategory(string code)
        {
            var categoryResult = GetService().GetById(code);
            var groupCategoryResults = MenuGroupLinkCategoryService.ListMenuGroup(code);
            var menuGroups = EntityUtils.MapperList<MenuGroup, MenuGroupDTO>(MenuGroupService.ListByIds(groupCategoryResults.Select(x => x.MenuGroupCode)));
            var menuCategory = EntityUtils.Mapper<MenuCategory, MenuCategoryDTO>(categoryResult);
            menuCategory.MenuGroupList = menuGroups;
            return menuCategory;
        }

        public override BooleanResult Update(MenuCategoryDTO setupDTO, string entityKey, string parentId = null)
        {
            using (var uow = new UnitOfWork())
            {
                // Menu items refer to a category by name. So when the key equals the code
                // (ignoring case) and the stored name differs, items are moved from the old name
                // to the new one, e.g. renaming Drinks to Beverages rewrites items filed under
                // Drinks.
                if (entityKey.Equals(setupDTO.Code, StringComparison.OrdinalIgnoreCase))
                {
                    MenuCategory menuCategory = MenuCategoryRespository.GetById(entityKey, parentId);

                    if (menuCategory != null)
                    {
                        if (!setupDTO.Category.Equals(menuCategory.Category, StringComparison.OrdinalIgnoreCase))
                        {
                            CategoryMenuItemService.UpdateCategory(menuCategory.Category, setupDTO.Category);
                        }
                    }
                }
                var result = base.Update(setupDTO, entityKey);
                // Existing links are captured before removal so a group's order survives the
                // rebuild. If the category sat at OrderIndex 3 in group G1 and the DTO says 0, the
                // new row keeps 3; groups new to the category take the DTO's OrderIndex.
                var links = MenuGroupLinkCategoryService.ListAll(false);
                MenuGroupLinkCategoryService.RemoveByParentId(setupDTO.Code);
                if (setupDTO.MenuGroupList != null && setupDTO.MenuGroupList.Count() > 0)
                {
                    foreach (var groupItem in setupDTO.MenuGroupList)
                    {
                        var entity = new MenuGroupLinkCategory();
                        entity.CategoryCode = setupDTO.Code;
                        entity.MenuGroupCode = groupItem.Code;
                        entity.OrderIndex = groupItem.OrderIndex;
                        entity.CreatedAt = DateUtils.LocalTime;
                        entity.UpdatedAt = DateUtils.LocalTime;
                        var linkItem = links.Where(x => x.CategoryCode == setupDTO.Code && x.MenuGroupCode == groupItem.Code).FirstOrDefault();
                        if (linkItem != null)
                        {
                            entity.OrderIndex = linkItem.OrderIndex;
                        }
                        MenuGroupLinkCategoryService.Add(entity);
                    }
                }
                // The link rewrite runs whatever the base result, but the unit of work is
                // completed only when the base update succeeded.
                if (result.Result)
                {
                    uow.Complete();
                }
                return result;
            }
        }

        public override BooleanResult DeleteEntity(MenuCategory menuCategory)
        {
            // Usage is counted by category name, matching how menu items reference categories. Any
            // use throws MessageException before anything is deleted.
            var count = CategoryMenuItemRepository.CountByCategory(menuCategory.Category);
            if (count != 0)
            {
                throw new Common.MessageException("This item can not be delete that is used for menu item database.");
            }
            var result = base.DeleteEntity(menuCategory);
            // Link rows for the code are removed after the base delete, whatever result it
            // returned.
            MenuGroupLinkCategoryService.RemoveByParentId(menuCategory.Code);
            return result;
        }

        public bool CheckCategoryExist(MenuCategoryDTO setupDTO)
        {
            // True when any category already carries this name; the code is not compared.
            var count = MenuCategoryRespository.CountByCategory(setupDTO.Category);
            if (count != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Renumbers from zero in enumeration order, writing each index to the DTO and to storage,
        /// so categories A, B, C get 0, 1, 2 regardless of earlier values.
        /// </summary>
        public void RefreshArrange(IEnumerable<MenuCategoryDTO> menuCategories)
        {
            var service = GetService();
            int counter = 0;
            foreach (var entity in menuCategories)
            {
                entity.OrderIndex = counter;
                service.UpdateMenuCaregoryOrderIndex(entity.Code, counter);
                counter++;
            }
        }

        /// <summary>
        /// Items without MainCode set a category's own order. Items with one set the order of
        /// category KeyCode inside group MainCode, using OrderIndex as given.
        /// </summary>
        public void RefreshArrange(IEnumerable<ArrangeItemDTO> menuCategories)
        {
            var service = GetService();

            foreach (var entity in menuCategories)
            {
                if (string.IsNullOrEmpty(entity.MainCode))
                {
                    service.UpdateMenuCaregoryOrderIndex(entity.KeyCode, entity.OrderIndex);
                }
                else
                {
                    MenuGroupLinkCategoryService.UpdateOrderIndex(entity.MainCode, entity.KeyCode, entity.OrderIndex);
                }
            }
        }
    }
}
