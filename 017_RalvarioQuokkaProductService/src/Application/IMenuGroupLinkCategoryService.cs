using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
namespace Ralvario.Quokka.Product.Service.Application
{
    /// <summary>
    /// Service contract for the links between menu groups and categories.
    /// </summary>
    public interface IMenuGroupLinkCategoryService : IBaseService<MenuGroupLinkCategory>
	{
        /// <summary>
        /// 根据category code查询相关的menu group
        /// </summary>
        /// <param name="categoryCode"></param>
        /// <returns></returns>
        IEnumerable<MenuGroupLinkCategory> ListMenuGroup(string categoryCode);
        /// <summary>
        /// Deletes only the link matching both the group code and the category code.
        /// </summary>
        void DeleteByCategoryCode(string menuGroupCode, string categoryCode);

        IEnumerable<MenuGroupLinkCategory> ListMenuGroupByGroupCode(string groupCode);

        /// <summary>
        /// 更新MenuGroup的Group Index
        /// </summary>
        /// <param name="group"></param>
        /// <param name="category"></param>
        /// <param name="index"></param>
        void UpdateOrderIndex(string group, string category, int index);
	}
}
