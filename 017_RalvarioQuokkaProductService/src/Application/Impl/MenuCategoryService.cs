/*
 * Reads and bulk-updates menu categories through IMenuCategoryRepository. UpdateMenuGroupCode and
 * ClearMenuCategoryCourse first look up the affected category codes. They then hand that code list
 * to one repository call, and skip the call when the lookup finds nothing. Only
 * UpdateMenuCategoryCourse wraps its call in a UnitOfWork.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Service.Application.Impl
{
    public class MenuCategoryService : BaseService<MenuCategory, IMenuCategoryRepository>, IMenuCategoryService
    {
        public int CountItemByGroup(string groupCode)
        {
            return this.GetRepository().CountItemByGroup(groupCode);
        }

        public IEnumerable<MenuCategory> ListByCategoryNames(IEnumerable<string> listCategory)
        {
            // Null or empty input returns a new empty list without calling the repository.
            if (listCategory == null || listCategory.Count() == 0)
            {
                return new List<MenuCategory>();
            }
            return this.GetRepository().ListByCategoryNames(listCategory);
        }

        public MenuCategory GetMenuCategoryByName(string categoryName)
        {
            return this.GetRepository().GetMenuCategoryByName(categoryName);
        }

        public void UpdateMenuGroupCode(string groupCode, string newGroupCode)
        {
            var menuCategoryList = this.GetRepository().ListByGroup(groupCode);
            if (menuCategoryList != null && menuCategoryList.Count() != 0)
            {
                // For example, if group G1 holds categories C1 and C2, the repository receives the
                // codes C1 and C2 together with newGroupCode.
                this.GetRepository().UpdateMenuGroupCode(menuCategoryList.Select(x => x.Code), newGroupCode);
            }
        }

        public void UpdateMenuCaregoryOrderIndex(string categoryCode, int orderIndex)
        {
            this.GetRepository().UpdateMenuCaregoryOrderIndex(categoryCode, orderIndex);
        }

        public void ClearMenuCategoryCourse(string courseCode)
        {
            // Reuses this class's ListByCourseCode, then passes null as the course so every
            // matched category loses its course. Unlike UpdateMenuCategoryCourse, this call runs
            // without a UnitOfWork.
            var list = ListByCourseCode(courseCode);
            if (list.Count() > 0)
            {
                this.GetRepository().UpdateMenuCategoryCourse(list.Select(x => x.Code), null);
            }
        }

        public void UpdateMenuCategoryCourse(IEnumerable<string> listCategoryCode, string courseCode)
        {
            // Complete is reached only if the repository call returns without throwing.
            using (var db = new UnitOfWork())
            {
                this.GetRepository().UpdateMenuCategoryCourse(listCategoryCode, courseCode);
                db.Complete();
            }
        }
        public IEnumerable<MenuCategory> ListByCourseCode(string courseCode)
        {
            return this.GetRepository().ListByCourseCode(courseCode);
        }

        public IEnumerable<MenuCategory> ListByGroupCode(string menuGroupCode)
        {
            return this.GetRepository().ListByGroupCode(menuGroupCode);
        }
        

        public IEnumerable<MenuCategory> ListByCategoryCodes(IEnumerable<string> categoryCodes)
        {
            return this.GetRepository().ListByCategoryCodes(categoryCodes);
        }

        public IEnumerable<MenuCategory> ListByItemCode(string itemCode)
        {
            return this.GetRepository().ListByItemCode(itemCode);
        }

        public IEnumerable<MenuCategory> ListMustChoiceCategory()
        {
            return this.GetRepository().ListMustChoiceCategory();
        }

        public IEnumerable<MenuCategory> ListAllWithGroupCode()
        {
            return this.GetRepository().ListAllWithGroupCode();
        }
    }
}
