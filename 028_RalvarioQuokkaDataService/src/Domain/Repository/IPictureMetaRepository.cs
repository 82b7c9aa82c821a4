using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

/// <summary>
/// Repository for picture metadata, with image path and order updates.
/// </summary>
public interface IPictureMetaRepository : IBaseRepository<PictureMeta>
{
    void UpdateMetaItemImage(string metaId, string picturePath, string pictureCloudAddr);

    void UpdateOrderIndex(string metaId, string sortCode);

    /// <summary>
    /// Replaces all stored picture metadata with the given list.
    /// </summary>
    void replaceAll(List<PictureMeta> pictureMetas);
}
