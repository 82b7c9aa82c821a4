/*
 * Empty base class for order headers that adds nothing to AbstractBaseEntity.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    public class AbstractOrderHead : AbstractBaseEntity
    {
    }
}
