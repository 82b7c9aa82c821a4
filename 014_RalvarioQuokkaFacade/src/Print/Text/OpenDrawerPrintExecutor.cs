/*
 * Opens a cash drawer through the printer it is connected to, and records each opening. Validate
 * and Print find the drawer in the same order: first the DrawerNo in the job's JSON attachment,
 * then the job machine's default drawer, then the printer configuration's default drawer. Both
 * then look for the cached printer item whose PrinterNo equals the drawer's ConnectToNo and whose
 * configuration is complete, and Print sends that printer only an open-drawer command.
 * AfterPrinted reads the attachment again and stores a DrawerOpenRecord with the operator, reason,
 * machine and local time. Each method does its own lookups, so nothing is kept between calls.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Hardware;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Hardware.Service;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.Text;

public class OpenDrawerPrintExecutor : IPrintExecutor
{
    [Ninject.Inject]
    public IPrinterDeviceService PrinterDeviceService { get; set; }

    [Ninject.Inject]
    public IDrawerDeviceService DrawerDeviceService { get; set; }

    [Ninject.Inject]
    public IMachineService MachineService { get; set; }
    
    [Ninject.Inject]
    public IDrawerOpenRecordService DrawerOpenRecordService { get; set; }
    public PrintBuildResult Validate(PrintContext printContext)
    {
        
        // A drawer named in the job attachment takes priority; the fallbacks below run only when
        // it is absent or not found.
        DrawerDevice drawerDevice = this.GetJobDevice(printContext.PrintJob);
        if (drawerDevice == null)
        {
            drawerDevice = this.GetMachineDefaultDrawer(printContext);
          // Neither the machine nor the printer configuration names a drawer, so validation fails
          // with the job's machine id in the message.
          if (drawerDevice ==null)
          {
              LogHelper.Info($"The machineId{ printContext.PrintJob.MachineID} is not config drawer");
              return new PrintBuildResult()
              {
                  Result = PrintProcessResultEnum.Failed,
                  PrintMessage = QuokkaMessage.GetMessage(QuokkaMessageType.机台不存在钱箱设备, printContext.PrintJob.MachineID)
              };
          }
        
        
          // This enabled check sits inside the fallback branch, so it covers drawers found through
          // the defaults.
          if (!drawerDevice.Enabled)
          {
              LogHelper.Info($"The drawer {drawerDevice.DrawerNo} is disabled");

              return new PrintBuildResult()
              {
                  Result = PrintProcessResultEnum.Failed,
                  PrintMessage = QuokkaMessage.GetMessage(QuokkaMessageType.钱箱设备禁用, drawerDevice.DrawerNo)
              };
          }
        }
        //drawer printer config
        
        if (PrinterDeviceService.GetPrinterDeviceFullFromCache().PrinterItems.FirstOrDefault((x) =>
            x.PrinterNo == drawerDevice.ConnectToNo && x.IsConfigCompelete()) == null)
        {
            // A drawer was found, but no cached printer item has a PrinterNo equal to its
            // ConnectToNo and a complete configuration.
            LogHelper.Info("Not config drawer printer");
            return new PrintBuildResult()
            {
                Result = PrintProcessResultEnum.Failed,
                PrintMessage = QuokkaMessage.GetMessage(QuokkaMessageType.钱箱设备没有配置打印机)
            };
        }

        // The success result carries no job id or printer items; Print attaches those.
        return new PrintBuildResult()
        {
            Result = PrintProcessResultEnum.Success
        };
    }

    public PrintBuildResult Print(PrintContext printContext)
    {
         // Print repeats Validate's drawer lookup instead of receiving its result.
         var drawerDevice = this.GetJobDevice(printContext.PrintJob);
         if (drawerDevice == null)
         {
             drawerDevice = this.GetMachineDefaultDrawer(printContext);
             if (drawerDevice ==null)
             {
                 return PrintBuildResult.NoPrintResult(
                     QuokkaMessage.GetMessage(QuokkaMessageType.钱箱设备没有配置打印机));
             }
         }
         //drawer printer config
         var drawerprinter = PrinterDeviceService.GetPrinterDeviceFullFromCache().PrinterItems.FirstOrDefault((x) =>
             x.PrinterNo == drawerDevice.ConnectToNo && x.IsConfigCompelete());
         
        if (drawerprinter == null)
        {
            return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.未设定打印机));
        }
        var escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese,(drawerprinter.Thermal),printContext.PrinterDevice.FeedLinesBeforePringJob,printContext.PrinterDevice.FeedLinesBeforeCut);
        // AddOpenDrawer is the only command in this job, given the drawer's PinModel as an int and
        // its DrawerMode; no text is printed.
        escCommand.AddOpenDrawer((int) drawerDevice.PinModel,
          drawerDevice.DrawerMode);
        // The command goes to the printer the drawer is connected to, not to the machine's default
        // printer.
        return new PrintBuildResult() {PrintJobId = printContext.PrintJob.JobId,JobKind = printContext.PrintJob.JobKind}
            .AddItem(drawerprinter, escCommand);
    }

    private DrawerDevice GetMachineDefaultDrawer(PrintContext printContext)
    {
        // The printer configuration is read first because the last fallback uses its
        // DefaultDrawerNo.
        var printerDevice = this.PrinterDeviceService.GetPrinterDeviceFullFromCache();
        var drawerDevice = this.GetJobDevice(printContext.PrintJob);
        if (drawerDevice==null)
        {
            var machines = MachineService.ListAll(true);
           
            if (machines != null)
            {
                // The machine is matched by the job's MachineID, and its DefaultDrawerNo is looked
                // up only when a match exists.
                var defaultMachine =
                    machines.FirstOrDefault((x) => x.MachineID == printContext.PrintJob.MachineID);
                { 
                     if (defaultMachine!= null)
                     {
                         drawerDevice =
                             DrawerDeviceService.GetById(defaultMachine.DefaultDrawerNo);
                     }
                }
            }

            //打印机配置了钱箱
            if (drawerDevice == null )
            {
                // Reached when no machine matches or the machine's default drawer id finds
                // nothing; a blank DefaultDrawerNo in the printer configuration leaves the result
                // null.
                if( printerDevice!= null && printerDevice.PrinterItems!= null && !string.IsNullOrWhiteSpace(printerDevice.DefaultDrawerNo))
                {
                    drawerDevice =
                        DrawerDeviceService.GetById(printerDevice.DefaultDrawerNo);
                }
            }
        }

        // Null means no route found a drawer; callers turn that into a failed or no-print result.
        return drawerDevice;
    }

    private DrawerDevice GetJobDevice(PrintJob printJob)
    {
        // A job without an attachment names no drawer.
        if (string.IsNullOrWhiteSpace(printJob.BusinessAttach))
        {
            return null;
        }

        // The attachment holds a serialized OpenDrawerReq; a blank DrawerNo in it is treated the
        // same as having no attachment.
        var req = JsonHelper.DeserializeJsonToObject<OpenDrawerReq>(printJob.BusinessAttach);
        if (req != null && !string.IsNullOrWhiteSpace(req.DrawerNo))
        {
            return DrawerDeviceService.GetById(req.DrawerNo);
        }

        return null;
    }
    public void AfterPrinted(PrintJob printJob)
    {
        if (string.IsNullOrWhiteSpace(printJob.BusinessAttach))
        {
            return;
        }

        // The record is built from the request fields, so a job without an attachment leaves no
        // record.
        var req = JsonHelper.DeserializeJsonToObject<OpenDrawerReq>(printJob.BusinessAttach);
        if (req != null)
        {
            DrawerOpenRecord record = new DrawerOpenRecord()
            {
                OpenDateTime = DateUtils.LocalTime,
                OpName = req.OpName,
                Reasons = req.Reason,
                MachineID = req.MachineID,
            };
            // Exceptions from storing the record are caught and discarded, so a failed insert does
            // not reach the caller of AfterPrinted.
            try
            {
                DrawerOpenRecordService.Add(record);
            }
            catch (Exception)
            {
                
            }
        }
    }
}
