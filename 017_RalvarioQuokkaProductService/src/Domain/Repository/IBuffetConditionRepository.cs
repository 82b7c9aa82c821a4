using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    /// <summary>
    /// 自助餐条件仓储接口。
    /// </summary>
    public interface IBuffetConditionRepository : IBaseRepository<BuffetCondition>
    {
    }
}
