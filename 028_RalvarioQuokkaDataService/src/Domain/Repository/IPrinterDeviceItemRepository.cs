using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

/// <summary>
/// Repository for printer setup rows; the shared base operations are all it needs.
/// </summary>
public interface IPrinterDeviceItemRepository : IBaseRepository<PrinterDeviceItem>
{
}
