using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

/// <summary>
/// Repository for default menu deals.
/// </summary>
public interface IDefaultMenuDealRepository : IBaseRepository<DefaultMenuDeal>
{
    /// <summary>
    /// Replaces all stored menu deals with the given list.
    /// </summary>
    void replaceAll(List<DefaultMenuDeal> defaultMenuDeals);
}
