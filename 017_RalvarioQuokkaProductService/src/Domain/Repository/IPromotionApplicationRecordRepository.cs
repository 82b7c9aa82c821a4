using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    /// <summary>
    /// 促销适用记录仓储接口。
    /// </summary>
    public interface IPromotionApplicationRecordRepository : IBaseRepository<PromotionApplicationRecord>
    {
    }
}
