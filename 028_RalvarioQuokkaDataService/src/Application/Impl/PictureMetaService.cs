/*
 * Passes a meta id, together with either a new image path and cloud address or a sort code,
 * straight to the repository, with no checks of its own.
 */
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Application.Impl;
public class PictureMetaService : BaseService<PictureMeta, IPictureMetaRepository>, IPictureMetaService
{
    public void UpdateMetaItemImage(string metaId, string picturePath, string pictureCloudAddr)
    {
        GetRepository().UpdateMetaItemImage(metaId, picturePath, pictureCloudAddr);
    }

    /// <summary>
    /// The sort code is a string here, not an integer index.
    /// </summary>
    public void UpdateOrderIndex(string metaId, string sortCode)
    {
        GetRepository().UpdateOrderIndex(metaId, sortCode);
    }
}
