using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Service.Application.Impl
{
    /// <summary>
    /// 自助餐条件服务实现。
    /// </summary>
    public class BuffetConditionService : BaseService<BuffetCondition, IBuffetConditionRepository>, IBuffetConditionService
    {
    }
}
