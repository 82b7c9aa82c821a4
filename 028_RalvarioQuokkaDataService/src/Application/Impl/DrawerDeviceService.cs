/*
 * Application service for DrawerDevice entities; all behaviour comes from BaseService over
 * IDrawerDeviceRepository.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class DrawerDeviceService : BaseService<DrawerDevice, IDrawerDeviceRepository>, IDrawerDeviceService
    {
    }
}
