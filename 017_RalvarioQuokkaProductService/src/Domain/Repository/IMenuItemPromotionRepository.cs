using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    /// <summary>
    /// 菜品促销仓储接口。
    /// </summary>
    public interface IMenuItemPromotionRepository : IBaseRepository<MenuItemPromotion>
    {
        /// <summary>
        /// 取当前所有启用的促销。
        /// </summary>
        IEnumerable<MenuItemPromotion> ListActive();

        /// <summary>
        /// 按 PromotionId 业务标识取一条促销。
        /// </summary>
        MenuItemPromotion GetByPromotionId(string promotionId);
    }
}
