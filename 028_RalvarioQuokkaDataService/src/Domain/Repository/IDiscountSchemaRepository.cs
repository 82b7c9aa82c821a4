using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

/// <summary>
/// Repository for discount schemes.
/// </summary>
public interface IDiscountSchemaRepository : IBaseRepository<DiscountSchema>
{
    /// <summary>
    /// Replaces all stored discount schemes with the given list.
    /// </summary>
    void replaceAll(List<DiscountSchema> discountSchemas);
}
