/*
 * Maps drawer device settings onto the listed columns. Every read and write is inherited unchanged
 * from BaseRepository.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class DrawerDeviceRepository : BaseRepository<DrawerDevice>, IDrawerDeviceRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
                 "DrawerNo",
                 "ConnectToNo",
                 "Speed",
                 "PinModel",
                 "CheckStatus",
                 "DrawerMode",
                 "Enabled",
                 "Description"
            };
        }

    }
}
