/*
 * Declares an entity type that adds no members to AbstractBaseEntity.
 */
namespace Ralvario.Infrastructure.Common.DDD
{
    public class BranchIdentifier : AbstractBaseEntity
    {
        
    }
}
