using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

/// <summary>
/// Repository for charge scopes.
/// </summary>
public interface IChargeScopeRepository : IBaseRepository<ChargeScope>
{
    /// <summary>
    /// Deletes every stored charge scope.
    /// </summary>
    void RemoveAll();

    /// <summary>
    /// Replaces all stored charge scopes with the given list.
    /// </summary>
    void replaceAll(List<ChargeScope> chargeScopes);
}
