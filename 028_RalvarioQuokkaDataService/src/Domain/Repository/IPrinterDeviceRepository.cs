/*
 * Extends IBaseRepository for PrinterDevice with the same drawer-number pair as
 * IMachineRepository: a list by drawer number and a change of a set of devices to a new drawer
 * number.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository
{
    public interface IPrinterDeviceRepository : IBaseRepository<PrinterDevice>
    {
        IEnumerable<PrinterDevice> ListByDrawerNo(string drawerNo);

        void UpdateDrawerNo(IEnumerable<PrinterDevice> printerDevice,string newDrawerNo);
    }
}
