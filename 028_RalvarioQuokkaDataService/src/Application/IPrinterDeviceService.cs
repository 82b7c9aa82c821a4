/*
 * Declares printer-device operations: reading the full device record directly or from a cache
 * (both may return null), and renaming a drawer number.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

public interface IPrinterDeviceService : IBaseService<PrinterDevice>
{
    PrinterDevice? GetPrinterDeviceFull();
    PrinterDevice? GetPrinterDeviceFullFromCache();

    void UpdateDrawerNo(string drawerNo, string newDrawerNo);
}
