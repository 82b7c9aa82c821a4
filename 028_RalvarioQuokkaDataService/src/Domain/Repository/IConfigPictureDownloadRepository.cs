using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

/// <summary>
/// Repository for config pictures waiting to be downloaded.
/// </summary>
public interface IConfigPictureDownloadRepository : IBaseRepository<ConfigPictureDownload>
{
    /// <summary>
    /// Lists pictures whose files have not yet been downloaded.
    /// </summary>
    IEnumerable<ConfigPictureDownload> listNotDownloadItems();
}
