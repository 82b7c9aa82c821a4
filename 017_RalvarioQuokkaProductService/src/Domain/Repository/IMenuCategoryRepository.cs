/*
 * Repository contract behind the menu category service, built on IBaseRepository<MenuCategory>. It
 * provides counts and lookups by group, name, course, item, list of codes or account code. It also
 * updates group code, course and order index in bulk.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using System.Collections.Generic;
namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    public interface IMenuCategoryRepository : IBaseRepository<MenuCategory>
	{
        int CountItemByGroup(string groupCode);
        /// <summary>
        /// Takes the category codes to change, not the old group code that
        /// IMenuCategoryService.UpdateMenuGroupCode receives. A caller holding only the old group
        /// code therefore needs the affected category codes first, for example from ListByGroup.
        /// </summary>
        void UpdateMenuGroupCode(IEnumerable<string> categoryCodes, string newGroupCode);
        IEnumerable<MenuCategory> ListByGroup(string menuGroupCode);
        IEnumerable<MenuCategory> ListByCategoryNames(IEnumerable<string> listCategory);
        MenuCategory GetMenuCategoryByName(string categoryName);

        /// <summary>
        /// 查询指定类型的菜单数量
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        int CountByCategory(string category);


        void UpdateMenuCaregoryOrderIndex(string categoryCode, int orderIndex);

        IEnumerable<MenuCategory> ListByCourseCode(string courseCode);
        /// <summary>
        /// ListByGroup above also takes a menu group code. Of the two, only ListByGroupCode appears
        /// on IMenuCategoryService.
        /// </summary>
        IEnumerable<MenuCategory> ListByGroupCode(string menuGroupCode);
        void UpdateMenuCategoryCourse(IEnumerable<string> listCategoryCode, string courseCode);

        /// <summary>
        /// 根据category code list查询各个类别信息
        /// </summary>
        /// <param name="categoryCodes"></param>
        /// <returns></returns>
        IEnumerable<MenuCategory> ListByCategoryCodes(IEnumerable<string> categoryCodes);

        /// <summary>
        /// 查询指定menut item属性的类别
        /// </summary>
        /// <param name="itemCode"></param>
        /// <returns></returns>
        IEnumerable<MenuCategory> ListByItemCode(string itemCode);

        /// <summary>
        /// 查询Must choose的Category
        /// </summary>
        /// <returns></returns>
        IEnumerable<MenuCategory> ListMustChoiceCategory();

        /// <summary>
        /// 查询所有定义了分组信息的类型
        /// </summary>
        /// <returns></returns>
        IEnumerable<MenuCategory> ListAllWithGroupCode();

        /// <summary>
        /// Returns a sequence for an account code. IMenuItemRepository declares both a
        /// single-result lookup and a list lookup by account code.
        /// </summary>
        IEnumerable<MenuCategory> ListByAccountCode(string xeroAccountCode);
    }
}
