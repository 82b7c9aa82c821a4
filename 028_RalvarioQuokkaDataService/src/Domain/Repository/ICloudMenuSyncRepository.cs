/*
 * Extends IBaseRepository for CloudMenuSync with a single-record getter and a boolean check,
 * neither of which takes arguments.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface ICloudMenuSyncRepository : IBaseRepository<CloudMenuSync>
{
    CloudMenuSync GetMenu();
    bool EnableCloudMenu();
}
