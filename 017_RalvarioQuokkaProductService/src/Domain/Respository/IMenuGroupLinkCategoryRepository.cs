/*
 * Repository contract for the links between menu groups and categories. Links are listed from the
 * category side or the group side and deleted by a pair of group code and category code.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
namespace Ralvario.Quokka.Product.Service.Domain.Respository
{
    public interface IMenuGroupLinkCategoryRepository : IBaseRepository<MenuGroupLinkCategory>
	{
        /// <summary>
        /// 查询category对应的menugroup列表
        /// </summary>
        /// <param name="categoryCode"></param>
        /// <returns></returns>
        IEnumerable<MenuGroupLinkCategory> ListMenuGroup(string categoryCode);


        void DeleteByCategoryCode(string menuGroupCode, string categoryCode);

        IEnumerable<MenuGroupLinkCategory> ListMenuGroupByGroupCode(string groupCode);
	}
}
