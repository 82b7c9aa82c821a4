/*
 * HoldItem storage adding two printed-flag updates keyed by holdNo, each returning bool.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IHoldItemRepository:IBaseRepository<Entity.HoldItem>
    {
        bool UpdateCheckListPrinted(string holdNo);
        bool UpdateItemPrinted(string holdNo);
    }
}
