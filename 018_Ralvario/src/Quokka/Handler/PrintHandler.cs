/*
 * Exposes printing as request handler methods that hand each call to an injected print facade,
 * covering generic and order prints, cash drawer opening, daily report printing, print job and
 * printer task queries, and reprint. A facade result that is not successful is turned into a
 * MessageException carrying the facade's message. Two helpers build name lists by merging user
 * names from the auth facade with machine IDs from the data query facade. The three facades are
 * set by Ninject property injection, so they stay null on an instance the kernel did not inject.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Data;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Hardware.Service;

namespace Ralvario.Quokka.Handler;

public class PrintHandler : IRequestHandler
{
    [Inject]
    public PrintFacade PrintFacade { get; set; }

    [Inject]
    public AuthFacade AuthFacade { get; set; }

    [Inject]
    public DataQueryFacade DataQueryFacade { get; set; }

    /// <summary>
    /// When Result is false, a MessageException with the facade message is thrown, so a response is
    /// only built from a successful result.
    /// </summary>
    public ResponseMessage CommonPrint(PrintReq printReq)
    {
        var result = PrintFacade.CommonPrint(printReq);
        if (!result.Result) throw new MessageException(result.Message);
        return ResponseMessage.BoolMessage(result);
    }

    public ResponseMessage OrderPrint(OrderPrintReq orderPrintReq)
    {
        var result = PrintFacade.OrderPrint(orderPrintReq);
        if (!result.Result) throw new MessageException(result.Message);
        return ResponseMessage.BoolMessage(result);
    }

    /// <summary>
    /// Success is judged by the enum. Any PrintProcessResultEnum value other than Success throws
    /// with PrintMessage, not just an explicit failure value.
    /// </summary>
    public RespMessage<PrintResp> OpenDrawer(OpenDrawerReq openDrawerReq)
    {
        var printResult = PrintFacade.OpenDrawerSync(openDrawerReq);
        if (printResult.Result != PrintProcessResultEnum.Success) throw new MessageException(printResult.PrintMessage);
        return printResult.ToResponse();
    }

    public ResponseMessage PrintDailyReport(DaiyReportPrintReq reportReq)
    {
        var result = PrintFacade.PrintDailyReport(reportReq);
        if (!result.Result) throw new MessageException(result.Message);
        return ResponseMessage.BoolMessage(result);
    }

    /// <summary>
    /// Always answers true once the facade call returns. Only an exception from the facade changes
    /// what the caller sees.
    /// </summary>
    public ResponseMessage PrintedCallBack(PrintCompeleteReq req)
    {
        PrintFacade.PrintedCallBack(req);
        return ResponseMessage.BoolMessage(true);
    }

    /// <summary>
    /// The facade list is wrapped as RecordList in an ItemListRecord. No paging or filtering is
    /// applied here.
    /// </summary>
    public RespMessage<ItemListRecord<PrintJobDTO>> ListJobs(PrintJobQuery query)
    {
        var dtos = PrintFacade.ListJobs(query);
        return RespMessage<ItemListRecord<PrintJobDTO>>.Success(new ItemListRecord<PrintJobDTO> { RecordList = dtos });
    }
    
    public RespMessage<ItemListRecord<PrintJobDTO>> ListActiveAsyncPrintJobs(PrintJobActiveQuery query)
    {
        var dtos = PrintFacade.ListActiveAsyncPrintJobs(query);
        return RespMessage<ItemListRecord<PrintJobDTO>>.Success(new ItemListRecord<PrintJobDTO>{ RecordList = dtos });
    }
    
    /// <summary>
    /// Unlike OpenDrawer, the job state is converted with no status check, so a failed or pending
    /// job reaches the caller as data rather than as an exception.
    /// </summary>
    public RespMessage<PrintResp> GetActiveAsyncPrintJob(string printJobId, bool devicePrint)
    {
        return PrintFacade.GetActiveAsyncPrintJob(printJobId, devicePrint).ToResponse();
    }
    
    public List<PrinterItemVO> ListPrinters()
    {
       return PrintFacade.ListPrinterWithStatus();
    }
    
    /// <summary>
    /// Arguments pass straight through in the same order. orderNo, machineId and opName are all
    /// strings, so swapping two of them would still compile.
    /// </summary>
    public PageItemList<PrinterTaskItemVO> ListPrinterTask(int? printNo, string orderNo, string machineId, string opName,
        int? jobKind, DateTime startTime, DateTime endTime,PrinterTaskExecuteResult? printResult, int pageSize, int pageNo,int? autoPrintMode)
    {
        return PrintFacade.ListPrinterTask(printNo, orderNo, machineId, opName, jobKind, startTime, endTime, printResult, pageSize, pageNo,autoPrintMode);
    }
    
    public  PrinterTaskItemVO reprint(string taskId)
    {
        return PrintFacade.reprintTask(taskId);
    }

    /// <summary>
    /// The result order is user names, then the fixed "ralvario" entry, then Mobile machines, then
    /// CashDrawerAndBillPrinter machines. Each machine ID gets the prefix "s-", so a Mobile machine
    /// "M1" becomes "s-M1". Duplicates are not removed, and machines of other types are left out.
    /// </summary>
    public List<string> ListPrintUsers()
    {
        List<string> result = new List<string>();
        var users = AuthFacade.ListUserNames();
        result.AddRange(users.Select(x => x.UserName));
        result.Add("ralvario");
        var allMachines = DataQueryFacade.ListAllMatchines();
        result.AddRange(allMachines.Where(x => x.MachineType == MachineTypeEnum.Mobile).Select(x => "s-" + x.MachineID));
        result.AddRange(allMachines.Where(x => x.MachineType == MachineTypeEnum.CashDrawerAndBillPrinter).Select(x => "s-" + x.MachineID));
        return result;
    }
    
    /// <summary>
    /// IDs are grouped by type in this order: EFT, then the fixed "ONLINE" entry, then Mobile,
    /// CashDrawerAndBillPrinter, Controller and Compact. Within each group they keep the facade's
    /// order. Unlike ListPrintUsers, IDs carry no "s-" prefix, and types not listed here are
    /// omitted.
    /// </summary>
    public List<string> ListPrintMachines()
    {
        List<string> result = new List<string>();
        var allMachines = DataQueryFacade.ListAllMatchines();
        result.AddRange(allMachines.Where(x => x.MachineType == MachineTypeEnum.EFT).Select(x => x.MachineID));
        result.Add("ONLINE");
        result.AddRange(allMachines.Where(x => x.MachineType == MachineTypeEnum.Mobile).Select(x => x.MachineID));
        result.AddRange(allMachines.Where(x => x.MachineType == MachineTypeEnum.CashDrawerAndBillPrinter).Select(x => x.MachineID));
        result.AddRange(allMachines.Where(x => x.MachineType == MachineTypeEnum.Controller).Select(x => x.MachineID));
        result.AddRange(allMachines.Where(x => x.MachineType == MachineTypeEnum.Compact).Select(x => x.MachineID));
        return result;
    }
}
