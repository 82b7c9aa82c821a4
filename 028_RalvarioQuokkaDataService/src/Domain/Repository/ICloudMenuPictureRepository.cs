/*
 * Extends IBaseRepository for CloudMenuPicture. It adds a listing with no arguments, a list by
 * menu version string, and a single lookup by item code plus a long version.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface ICloudMenuPictureRepository : IBaseRepository<CloudMenuPicture>
{
    IEnumerable<CloudMenuPicture> listNotDownloadItems();
    List<CloudMenuPicture> queryByMenuVersion(string menuVersion);
    CloudMenuPicture queryByVersion(string itemCode, long version);
}
