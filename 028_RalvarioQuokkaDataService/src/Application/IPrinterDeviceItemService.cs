using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

/// <summary>
/// Printer setup rows, served from the cache.
/// </summary>
public interface IPrinterDeviceItemService : IBaseService<PrinterDeviceItem>
{
}
