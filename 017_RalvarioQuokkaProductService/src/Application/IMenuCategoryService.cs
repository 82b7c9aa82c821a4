/*
 * Service contract for menu categories, on top of the generic IBaseService members for
 * MenuCategory. It counts categories, looks them up by name, code, course, group or item, and
 * updates group code, course and order index in bulk.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Application
{
    public interface IMenuCategoryService : IBaseService<MenuCategory>
    {

        int CountItemByGroup(string groupCode);

        /// <summary>
        /// Takes one old group code and its replacement. The matching method on
        /// IMenuCategoryRepository takes the category codes to change instead.
        /// </summary>
        void UpdateMenuGroupCode(string groupCode, string newGroupCode);

        IEnumerable<MenuCategory> ListByCategoryNames(IEnumerable<string> listCategory);

        MenuCategory GetMenuCategoryByName(string categoryName);

        IEnumerable<MenuCategory> ListByCourseCode(string courseCode);

        IEnumerable<MenuCategory> ListByGroupCode(string menuGroupCode);

        void ClearMenuCategoryCourse(string courseCode);

        /// <summary>
        /// Applies one course code to a whole list of category codes in one call, where
        /// ClearMenuCategoryCourse above takes only a course code.
        /// </summary>
        void UpdateMenuCategoryCourse(IEnumerable<string> listCategoryCode, string courseCode);

        /// <summary>
        /// Sets the order index of a single category. The same signature is declared on
        /// IMenuCategoryRepository.
        /// </summary>
        void UpdateMenuCaregoryOrderIndex(string categoryCode, int orderIndex);

        /// <summary>
        /// 根据category code list查询各个类别信息
        /// </summary>
        /// <param name="ategoryCodes"></param>
        /// <returns></returns>
        IEnumerable<MenuCategory> ListByCategoryCodes(IEnumerable<string> ategoryCodes);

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
    }
}
