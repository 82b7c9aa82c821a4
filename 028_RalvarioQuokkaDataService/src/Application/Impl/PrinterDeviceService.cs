/*
 * Loads the printer device record together with its printer items, from either the database or the
 * cache, and renames drawer numbers. Only the first PrinterDevice from ListAll is used. The item
 * list attached to it is every item from the injected item service, not filtered by device.
 * UpdateDrawerNo calls DataChanged after a write so that later cached reads see the new drawer
 * number.
 */
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Application.Impl;
public class PrinterDeviceService : BaseService<PrinterDevice, IPrinterDeviceRepository>,IPrinterDeviceService
{
    [Inject]
    public IPrinterDeviceRepository PrinterDeviceRepository { get; set; }

    [Inject]
    public IPrinterDeviceItemService PrinterDeviceItemService { get; set; }

    public override bool EnableCache()
    {
        return true;
    }

    /// <summary>
    /// 获取当前指定项，如果主表没有记录，则返回Null
    /// </summary>
    /// <returns></returns>
    public PrinterDevice GetPrinterDeviceFull()
    {
        PrinterDevice result = ListAll().FirstOrDefault();
        if (result != null)
        {
            result.PrinterItems = PrinterDeviceItemService.ListAll().ToList();
        }
        return result;
    }

    public PrinterDevice GetPrinterDeviceFullFromCache()
    {
        // The cached path must fill PrinterItems itself, because the cache does not load the
        // related items.
        PrinterDevice result = ListAll(true).FirstOrDefault();
        if (result != null)
        {
            //Cache不自动加载关联表，对于主从关联表，需要取出从表生成主对象
            result.PrinterItems = PrinterDeviceItemService.ListAll(true).ToList();
        }
        return result;
    }

    public void UpdateDrawerNo(string drawerNo, string newDrawerNo)
    {
        IEnumerable<PrinterDevice> devices = GetRepository().ListByDrawerNo(drawerNo);
        // When no device has the old drawer number, nothing is written and the cache is left
        // alone.
        if(devices.Count() > 0)
        {
            GetRepository().UpdateDrawerNo(devices,newDrawerNo);
            //清除缓存
            DataChanged();
        }
    }
}
