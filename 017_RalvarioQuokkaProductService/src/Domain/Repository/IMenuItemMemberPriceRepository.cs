using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    /// <summary>
    /// 菜品会员价仓储接口。
    /// </summary>
    public interface IMenuItemMemberPriceRepository : IBaseRepository<MenuItemMemberPrice>
    {
        /// <summary>
        /// 按 (ItemCode + MemberGradeId) 取一条会员价记录。
        /// </summary>
        MenuItemMemberPrice GetByItemCodeAndGrade(string itemCode, long memberGradeId);

        /// <summary>
        /// 按菜品编码取所有会员价记录（可能多条）。
        /// </summary>
        IEnumerable<MenuItemMemberPrice> ListByItemCode(string itemCode);

        /// <summary>
        /// 按会员等级 ID 取所有菜品会员价记录（可能多条）。
        /// </summary>
        IEnumerable<MenuItemMemberPrice> ListByGrade(long memberGradeId);
    }
}
