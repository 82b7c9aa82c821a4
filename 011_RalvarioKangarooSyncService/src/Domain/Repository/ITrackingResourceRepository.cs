/*
 * Defines the repository for tracking resources. Beyond the base operations, it lists the POS
 * machines and the printer device items as view objects.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    public interface ITrackingResourceRepository : IBaseRepository<TrackingResource>
    {
        /// <summary>
        /// 返回POS
        /// </summary>
        /// <returns></returns>
        IEnumerable<MachineVO> ListMachines();

        /// <summary>
        /// 返回打印机清单
        /// </summary>
        /// <returns></returns>
        IEnumerable<PrinterDeviceItemVO> ListPrinterDeviceItems();
    }
}
