/*
 * Extends IBaseRepository for CloudMenuVersion with a single lookup by version string and a list
 * filtered by a boolean notify status.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface ICloudMenuVersionRepository : IBaseRepository<CloudMenuVersion>
{
    CloudMenuVersion getByVersion(string menuVersion);

    List<CloudMenuVersion> getNonNotifyVersion(bool notifyStatus);
}
