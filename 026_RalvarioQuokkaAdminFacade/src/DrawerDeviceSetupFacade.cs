/*
 * Provides admin setup for cash drawer devices on top of the generic setup base: reading and
 * saving the shared drawer settings, and keeping drawer-number references in printer devices and
 * machines in line when a drawer is renamed or deleted. Drawer settings combine the first printer
 * device record (default drawer number), the first profile record (cash-only drawer opening flag)
 * and all drawer devices mapped to DTOs. Rename and delete run the base operation and the
 * follow-up reference updates inside one UnitOfWork, and the follow-ups run only when the base
 * result is true.
 */
using Ninject;
using System;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade;

public class DrawerDeviceSetupFacade : BaseSetupFacade<IDrawerDeviceService, DrawerDeviceDTO, DrawerDevice>, ISetupFacade<DrawerDeviceDTO>
{
    [Inject]
    public IPrinterDeviceService PrinterDeviceService { get; set; }

    [Inject]
    public IMachineService MachineService { get; set; }

    [Inject]
    public IProfileService ProfileService { get; set; }

    /// <summary>
    /// Only the first printer device and the first profile are read; when either is missing, the
    /// matching DTO field keeps its default value.
    /// </summary>
    public DrawerSettingDTO GetDrawerSetting()
    {
        var res = new DrawerSettingDTO();
        var printerDevice = PrinterDeviceService.ListAll().FirstOrDefault();
        if (printerDevice != null)
        {
            res.DefaultDrawerNo = printerDevice.DefaultDrawerNo;
        }
        var profile = ProfileService.ListAll().FirstOrDefault();
        if (profile != null)
        {
            res.OnlyOpenDrawerForCashPayment = profile.OnlyOpenDrawerForCashPayment;
        }
        var data = this.GetService().ListAll();
        res.Items = EntityUtils.MapperList<DrawerDevice, DrawerDeviceDTO>(data);
        return res;
    }

    public void SaveDrawerSetting(DrawerSettingDTO drawerSetting)
    {
        var profile = this.ProfileService.ListAll().FirstOrDefault();
        // Saving is refused when no profile exists, and this check comes before any write, so
        // nothing is changed in that case.
        if(profile == null)
        {
            throw new Ralvario.Quokka.Common.MessageException("Config profile first.");
        }
        profile.OnlyOpenDrawerForCashPayment = drawerSetting.OnlyOpenDrawerForCashPayment;
        this.ProfileService.UpdateById(profile, profile.BuzId.ToString());
        var item = this.PrinterDeviceService.ListAll().FirstOrDefault();
        // The first printer device carries the default drawer number, and one is created if none
        // exists yet.
        if (item == null)
        {
            item = new PrinterDevice();
            item.DefaultDrawerNo = drawerSetting.DefaultDrawerNo;
            PrinterDeviceService.Add(item);
        }
        else
        {
            item.DefaultDrawerNo = drawerSetting.DefaultDrawerNo;
            PrinterDeviceService.UpdateById(item, item.BuzId.ToString());
        }
    }


    public override BooleanResult Update(DrawerDeviceDTO setupDTO, string entityKey, string parentId = null)
    {
        BooleanResult rsl = BooleanResult.Value(false);
        using (var unitOfWork = new UnitOfWork())
        {
            rsl = base.Update(setupDTO, entityKey, true, parentId);
            if (rsl.Result)
            {
                // Drawer numbers compare case-insensitively: renaming "D1" to "d1" leaves
                // references alone, while "D1" to "D2" asks the printer device and machine
                // services to move their references from D1 to D2.
                if (!entityKey.Equals(setupDTO.DrawerNo, StringComparison.OrdinalIgnoreCase))
                {
                    PrinterDeviceService.UpdateDrawerNo(entityKey, setupDTO.DrawerNo);
                    MachineService.UpdateDrawerNo(entityKey, setupDTO.DrawerNo);
                }
            }
            unitOfWork.Complete();
        }
        return rsl;
    }

    public override BooleanResult DeleteEntity(DrawerDevice drawerDevice)
    {
        BooleanResult rst = null;
        using (var unitOfWork = new UnitOfWork())
        {
            rst = base.DeleteEntity(drawerDevice);
            if (rst.Result)
            {
                // After a successful delete, references to the removed drawer number are reset to
                // an empty string.
                PrinterDeviceService.UpdateDrawerNo(drawerDevice.DrawerNo, "");
                MachineService.UpdateDrawerNo(drawerDevice.DrawerNo, "");
            }
            unitOfWork.Complete();
        }
        return rst;
    }
}
