/*
 * Serves printer device items through BaseService. EnableCache returns true, so callers such as
 * the printer device service can read the items through ListAll(true).
 */
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Application.Impl;
public class PrinterDeviceItemService : BaseService<PrinterDeviceItem, IPrinterDeviceItemRepository>,IPrinterDeviceItemService
{
    public override bool EnableCache()
    {
        return true;
    }
}
