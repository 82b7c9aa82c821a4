using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Application
{
    /// <summary>
    /// 自助餐条件服务接口。
    /// </summary>
    public interface IBuffetConditionService : IBaseService<BuffetCondition>
    {
    }
}
