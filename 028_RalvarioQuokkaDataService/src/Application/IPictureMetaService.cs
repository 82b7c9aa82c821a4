/*
 * Declares picture-meta operations: updating a meta item's local picture path and cloud address,
 * and setting its order from an optional sort code.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application
{
    public interface IPictureMetaService : IBaseService<PictureMeta>
    {
        void UpdateMetaItemImage(string metaId, string picturePath, string pictureCloudAddr);
        void UpdateOrderIndex(string metaId, string? sortCode);
    }
}
