/*
 * Turns print and cash-drawer requests into print jobs and reports on printers and their task
 * history. Requests pass through BuildJob, which gathers the shared print context (profile,
 * printer device, machines, logo) and asks a per-kind executor to validate the job. There are then
 * two routes. The job may be stored as UnFetch for a print client to pull later through
 * GetActiveAsyncPrintJob. Or it may be printed at once by the executor and handed to
 * PrinterQueueManager. Pulled jobs are marked Fetched or Cancel through the same completion
 * callback that print clients call through PrintedCallBack. Services arrive by Ninject property
 * injection, so they must be set before any method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Ninject;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Hardware.Service;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Request;

using Ralvario.Quokka.Payment.Service.Application;

namespace Ralvario.Quokka.Facade.Print
{
    /// <summary>
    /// Holds no state of its own beyond the injected services, so every call rebuilds its print
    /// context from the caches those services expose.
    /// </summary>
    public class PrintFacade
    {
        [Inject]
        public IProfileService ProfileService { get; set; }
        [Inject]
        public IPrinterDeviceService PrinterDeviceService { get; set; }
        [Inject]
        public IDrawerOpenRecordService DrawerOpenRecordService { get; set; }
        [Inject]
        public IDrawerDeviceService DrawerDeviceService { get; set; }
        [Inject]
        public IMachineService MachineService { get; set; }

        [Inject]
        public IEftMachinePairService EftMachinePairService { get; set; }

        [Inject]
        public IPrintJobService PrintJobService { get; set; }
        [Inject]
        public ISysParameterService sysParameterService { get; set; }
        [Inject]
        public IPrinterTaskQueueService PrinterTaskQueueService { get; set; }
        [Inject]
        public IPictureMetaService PictureMetaService { get; set; }
        [Inject]
        public IPrinterDeviceItemService PrinterDeviceItemService { get; set; }

        /// <summary>
        /// The built-in device flag alone picks the route: BackEnd stores the job for the device to
        /// pull, and Normal lets OpenDrawerDevice decide between client pull and server printing.
        /// </summary>
        public PrintResp OpenDrawerSync(OpenDrawerReq openDrawerReq)
        {
            if (openDrawerReq.DeviceBuiltInPrint)
            {
                return OpenDrawerDevice(openDrawerReq, PrintInvokeTypeEnum.BackEnd);
            }
            else
            {
                return OpenDrawerDevice(openDrawerReq, PrintInvokeTypeEnum.Normal);
            }
        }
        /// <summary>
        /// 根据配置打开钱箱 CloudPlan需求带菜开own机器钱箱，使用BackEnd方式打开
        /// 通过配置设置发送给客户端还是服务端
        /// </summary>
        public PrintResp OpenDrawerByConfig(OpenDrawerReq openDrawerReq)
        {
            // A found machine only gates the check. The request is marked built-in when the first
            // configured printer item has port type "BUILT-IN", and later items are not looked at.
            // The flag is written onto the caller's request object.
            var machine = MachineService.GetById(openDrawerReq.MachineID);
            if (machine != null )
            {
                 var printerDevice = PrinterDeviceService.GetPrinterDeviceFullFromCache();
                 if (printerDevice != null && printerDevice.PrinterItems.Count > 0 && printerDevice.PrinterItems[0].PortType == "BUILT-IN")
                {
                    openDrawerReq.DeviceBuiltInPrint = true;
                 }
            }
            // When client printing is on, the drawer job is always stored for pulling, even
            // without a built-in printer.
            if (QuokkaStaticConfig.Settings.ClientPrint || openDrawerReq.DeviceBuiltInPrint)
            {
                return OpenDrawerDevice(openDrawerReq, PrintInvokeTypeEnum.BackEnd);
            }
            else
            {
                return OpenDrawerDevice(openDrawerReq, PrintInvokeTypeEnum.Normal);
            }
        }

        /// <summary>
        /// Makes the same route choice as OpenDrawerByConfig but runs the drawer job on a separate
        /// thread and returns at once, so the caller never sees the outcome.
        /// </summary>
        public void OpenDrawerByConfigInBackEnd(OpenDrawerReq openDrawerReq)
        {
            var machine = MachineService.GetById(openDrawerReq.MachineID);
            if (machine != null)
            {
                var printerDevice = PrinterDeviceService.GetPrinterDeviceFullFromCache();
                if (printerDevice != null && printerDevice.PrinterItems.Count > 0 && printerDevice.PrinterItems[0].PortType == "BUILT-IN")
                {
                    openDrawerReq.DeviceBuiltInPrint = true;
                }
            }
            if (QuokkaStaticConfig.Settings.ClientPrint || openDrawerReq.DeviceBuiltInPrint)
            {
                OpenDrawerDeviceInBackEnd(openDrawerReq, PrintInvokeTypeEnum.BackEnd);
            }
            else
            {
                OpenDrawerDeviceInBackEnd(openDrawerReq, PrintInvokeTypeEnum.Normal);
            }
        }

        /// <summary>
        /// Items with an empty ModelType are left out. ErrorCount is the failed-task count for
        /// today's UTC date. HealthLevel is 10 only when the printer's most recent task failed, and
        /// 0 otherwise, including when it has no tasks.
        /// </summary>
        public List<PrinterItemVO> ListPrinterWithStatus()
        {
            var printerItemList = PrinterDeviceItemService.ListAll(false);
            List<PrinterItemVO> printerItemVOList = new List<PrinterItemVO>();
            foreach (var printerItem in printerItemList)
            {
                if (string.IsNullOrEmpty(printerItem.ModelType))
                {
                    continue;
                }
                var printerItemVO = new PrinterItemVO
                {
                    PrinterNo = printerItem.PrinterNo,
                    PrinterName = printerItem.PrinterName,
                    HealthLevel = 0,
                    ErrorCount = 0,
                    PrinterPort = printerItem.PortSetting
                };
                int failedTaskCount = PrinterTaskQueueService.GetPrinterFailedTaskCount(printerItem.PrinterNo, QuokkaDateUtils.GetTodayUTCDate());
                var lastTask = PrinterTaskQueueService.getLastTask(printerItem.PrinterNo);
                printerItemVO.ErrorCount = failedTaskCount;
                int healthLevel = 0;
                if (lastTask != null && lastTask.PrintResult == PrinterTaskExecuteResult.Fail)
                {
                    healthLevel = 10;
                }
                printerItemVO.HealthLevel = healthLevel;
                printerItemVOList.Add(printerItemVO);
            }
            return printerItemVOList;
        }
        /// <summary>
        /// The task and its job are read after printOneTask returns, so the result and message in
        /// the returned item are whatever the task record holds at that point.
        /// </summary>
        public PrinterTaskItemVO reprintTask(string taskId)
        {
            PrinterQueueManager.printOneTask(taskId);
            var task = PrinterTaskQueueService.GetPrinterTaskById(taskId);
            var job = PrintJobService.GetById(task.JobId);
            return new PrinterTaskItemVO
            {
                TaskId = task.TaskId,
                CreateAt = task.CreateAt,
                JobKind = job.JobKind,
                MachineID = job.MachineID,
                OpName = job.OpName,
                PrinterName = task.PrinterName,
                PrinterNo = task.PrinterNo,
                PrintResult = task.PrintResult,
                PrintMessage = task.PrintMessage
            };
        }
        /// <summary>
        /// Start and end times arrive in branch local time and are converted to UTC before the
        /// query and the count. Each task's CreateAt is converted back to the branch zone for
        /// display.
        /// </summary>
        public PageItemList<PrinterTaskItemVO> ListPrinterTask(int? printNo, string orderNo, string machineId, string opName, int? jobKind, DateTime startTime, DateTime endTime, PrinterTaskExecuteResult? printResult, int pageSize, int pageNo, int? autoPrintMode)
        {
            var timeZone = RequestContext.GetCurrentBranchZoneId();
            startTime = QuokkaDateUtils.TransferToUtcTime(timeZone, startTime);
            endTime = QuokkaDateUtils.TransferToUtcTime(timeZone, endTime);
            var printerTaskList = PrinterTaskQueueService.ListPrinterTask(printNo, orderNo, machineId, opName, jobKind, startTime, endTime, printResult, pageSize, pageNo, autoPrintMode);
            // Job ids are collected without duplicates so all jobs for the page come from one
            // ListByIds call, not one lookup per task.
            List<string> printJobIds = printerTaskList.Select(x => x.JobId).Distinct().ToList();
            var printJobs = PrintJobService.ListByIds(printJobIds);
            List<PrinterTaskItemVO> resultlist = new List<PrinterTaskItemVO>();
            foreach (var item in printerTaskList)
            {
                // Tasks whose job is not in the fetched list are left out of RecordList.
                var j = printJobs.FirstOrDefault(x => x.JobId == item.JobId);
                if (j != null)
                {
                    var printItemVO = new PrinterTaskItemVO
                    {
                        TaskId = item.TaskId,
                        CreateAt = QuokkaDateUtils.TransferUtcTime(timeZone, item.CreateAt),
                        JobKind = j.JobKind,
                        MachineID = j.MachineID,
                        OpName = j.OpName,
                        PrinterName = item.PrinterName,
                        PrinterNo = item.PrinterNo,
                        PrintResult = item.PrintResult,
                        PrinterPort = item.PortSetting,
                        OrderNo = j.BusinessNo,
                        AutoPrintMode = j.IsReprint == true ? 1 : 0,
                    };
                    resultlist.Add(printItemVO);
                }
            }
            int count = PrinterTaskQueueService.CountPrinterTask(printNo, orderNo, machineId, opName, jobKind, startTime, endTime, printResult, autoPrintMode);
            return new PageItemList<PrinterTaskItemVO>()
            {
                PageNo = pageNo,
                PageSize = pageSize,
                RecordCount = count,
                RecordList = resultlist
            };
        }
        /// <summary>
        /// The invoke type is stored on the request itself because ParameterizedThreadStart passes
        /// a single object to the new thread.
        /// </summary>
        public void OpenDrawerDeviceInBackEnd(OpenDrawerReq openDrawerReq, PrintInvokeTypeEnum invokeType = PrintInvokeTypeEnum.Normal)
        {
            openDrawerReq.printInvokeType = invokeType;
            Thread t = new Thread(new ParameterizedThreadStart(OpenDrawerDeviceProcess));
            t.Start(openDrawerReq);
        }

        /// <summary>
        /// Runs on the worker thread started by OpenDrawerDeviceInBackEnd. Every exception is
        /// caught and logged, because an unhandled exception on a raw thread would end the process.
        /// </summary>
        public void OpenDrawerDeviceProcess(object obj)
        {
            try
            {
                OpenDrawerReq request = (OpenDrawerReq)obj;
                PrintInvokeTypeEnum type = request.printInvokeType;
                // A new thread has no request context of its own, so merchant and branch are set
                // from static config before any service call.
                RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
                OpenDrawerDevice(request, type);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        /// <summary>
        /// A machine that exists but is not Own gets NotNeed. A machine id that finds nothing still
        /// goes on. A BuildJob failure becomes Failed with its message.
        /// </summary>
        public PrintResp OpenDrawerDevice(OpenDrawerReq openDrawerReq, PrintInvokeTypeEnum invokeType = PrintInvokeTypeEnum.Normal)
        {
            var printResult = new PrintResp();
            printResult.Result = PrintProcessResultEnum.NotNeed;
            var machine = MachineService.GetById(openDrawerReq.MachineID);
            if (machine != null && machine.MachineType != MachineTypeEnum.Own)
            {
                return printResult;
            }
            BooleanResult result = BuildJob(PrintJobKindEnum.OpenCashDraw, openDrawerReq.BusinessNo, JsonHelper.SerializeObject(openDrawerReq), true, openDrawerReq.MachineID, invokeType, false, out PrintContext printContext, openDrawerReq.OpName);
            if (!result.Result)
            {
                printResult.Result = PrintProcessResultEnum.Failed;
                printResult.PrintMessage = result.Message;
                return printResult;
            }

            // Outside ServerSynchronization, a BackEnd call or enabled client printing stores the
            // job as UnFetch. With Normal, the stored job is turned straight into a response
            // through BuildPrintResp, which also marks it Fetched, so the caller receives the
            // commands without a separate pull.
            if (invokeType != PrintInvokeTypeEnum.ServerSynchronization)  //本地离线打印
            {
                if (invokeType == PrintInvokeTypeEnum.BackEnd || QuokkaStaticConfig.Settings.ClientPrint)
                {
                    printContext.PrintJob.PrintResult = PrintExecuteResult.UnFetch;
                    PrintJobService.Add(printContext.PrintJob);

                    if (invokeType == PrintInvokeTypeEnum.Normal)
                    {
                        return BuildPrintResp(printContext.PrintJob, false);
                    }
                    else
                    {
                        printResult.Result = PrintProcessResultEnum.Success;
                        return printResult;
                    }
                }
            }
            // Server route: the job is stored and passed to PrinterQueueManager only when the
            // executor's Print succeeds. The boolean returned by DoExcutePrintOnServer is not
            // checked, so Success is reported either way. On failure nothing is stored and the
            // executor's result and message are returned.
            PrintBuildResult dataResult = printContext.PrintExecutor.Print(printContext);
            if (dataResult.Result == PrintProcessResultEnum.Success)
            {
                printContext.PrintJob.PrintResult = PrintExecuteResult.UnFetch;
                PrintJobService.Add(printContext.PrintJob);
                PrinterQueueManager.DoExcutePrintOnServer(printContext, printContext.PrintJob, dataResult);
                printResult.Result = PrintProcessResultEnum.Success;
                printResult.PrintMessage = dataResult.PrintMessage;
                return printResult;
            }
            printResult.Result = dataResult.Result;
            printResult.PrintMessage = dataResult.PrintMessage;
            return printResult;
        }

        /// <summary>
        /// Generic entry point: it always uses Normal invocation and never passes a pay command.
        /// </summary>
        public BooleanResult CommonPrint(PrintReq printReq)
        {
            return AddPrintJob(printReq.JobKind, printReq.BusinessNo, printReq.BusinessAttach, printReq.PrintAll, printReq.MachineID, PrintInvokeTypeEnum.Normal, printReq.IsReprint, null, printReq.OpName); ;
        }

        /// <summary>
        /// Settle jobs always go BackEnd whatever printInvokeType is, and so do built-in device
        /// requests. Only the remaining kinds use the given invoke type. isReprint defaults to true
        /// here, unlike AddPrintJob.
        /// </summary>
        public BooleanResult OrderPrint(OrderPrintReq orderPrintReq, PrintInvokeTypeEnum printInvokeType = PrintInvokeTypeEnum.Normal, bool isReprint = true)
        {

            if (orderPrintReq.JobKind == PrintJobKindEnum.Settle)
            {
                return AddPrintJob(orderPrintReq.JobKind, orderPrintReq.OrderNo, orderPrintReq.ItemIDStr, orderPrintReq.PrintAll, orderPrintReq.MachineID, PrintInvokeTypeEnum.BackEnd, isReprint, orderPrintReq.PayCommand, orderPrintReq.OpName); ;
            }
            else
            {
                if (orderPrintReq.DeviceBuiltInPrint) {
                    return AddPrintJob(orderPrintReq.JobKind, orderPrintReq.OrderNo, orderPrintReq.ItemIDStr, orderPrintReq.PrintAll, orderPrintReq.MachineID, PrintInvokeTypeEnum.BackEnd, isReprint, orderPrintReq.PayCommand, orderPrintReq.OpName);
                } 
                else
                {
                    return AddPrintJob(orderPrintReq.JobKind, orderPrintReq.OrderNo, orderPrintReq.ItemIDStr, orderPrintReq.PrintAll, orderPrintReq.MachineID, printInvokeType, isReprint, orderPrintReq.PayCommand, orderPrintReq.OpName);
                }
                
            }
        }

        /// <summary>
        /// The report's PrintType text becomes the business number, and the whole request is
        /// serialized as the attachment for the executor to read back.
        /// </summary>
        public BooleanResult PrintDailyReport(DaiyReportPrintReq reportReq)
        {
            if (reportReq.DeviceBuiltInPrint) { 
                return AddPrintJob(PrintJobKindEnum.DailyReport, reportReq.PrintType.ToString(), JsonHelper.SerializeObject(reportReq), printAll: true, reportReq.MachineID, PrintInvokeTypeEnum.BackEnd); 
            }
            return AddPrintJob(PrintJobKindEnum.DailyReport, reportReq.PrintType.ToString(), JsonHelper.SerializeObject(reportReq), printAll: true, reportReq.MachineID, PrintInvokeTypeEnum.Normal);
        }


        /// <summary>
        /// The batch id becomes the business number and the serialized record the attachment,
        /// always with Normal invocation.
        /// </summary>
        public BooleanResult PrintTakingRecord(TakingRecord entity, String machineID)
        {
           
            return AddPrintJob(PrintJobKindEnum.TakingDetail, entity.BatchID.ToString(), JsonHelper.SerializeObject(entity), true, machineID, PrintInvokeTypeEnum.Normal);
        }

        /// <summary>
        /// Overload for callers that only add an operator name. It fixes isReprint to false and
        /// passes no pay command.
        /// </summary>
        public BooleanResult AddPrintJob(PrintJobKindEnum jobKind, string businessNo, string itemIDStr, bool printAll, string machineID, PrintInvokeTypeEnum invokeType, string opName)
        {
            return AddPrintJob(jobKind, businessNo, itemIDStr, printAll, machineID, invokeType, false, null, opName);
        }

        /// <summary>
        /// Returns "Sent" when the job is only stored for later pulling, plain true when server
        /// printing succeeded, and false with the executor's message when Print failed.
        /// </summary>
        public BooleanResult AddPrintJob(PrintJobKindEnum jobKind, string businessNo, string itemIDStr, bool printAll, string machineID, PrintInvokeTypeEnum invokeType, bool isReprint = false, SplitPayCommand payCommand = null, string opName = null)
        {
            BooleanResult result = BuildJob(jobKind, businessNo, itemIDStr, printAll, machineID, invokeType, isReprint, out PrintContext printContext, opName);
            if (!result.Result)
            {
                return result;
            }
            if (invokeType != PrintInvokeTypeEnum.ServerSynchronization)  //本地离线打印
            {
                if (invokeType == PrintInvokeTypeEnum.BackEnd || QuokkaStaticConfig.Settings.ClientPrint)
                {
                    printContext.PrintJob.PrintResult = PrintExecuteResult.UnFetch;
                    PrintJobService.Add(printContext.PrintJob);
                    return BooleanResult.Value(true, "Sent");
                }
            }
            PrintBuildResult dataResult = printContext.PrintExecutor.Print(printContext);
            if (dataResult.Result == PrintProcessResultEnum.Success)
            {
                printContext.PrintJob.PrintResult = PrintExecuteResult.UnFetch;
                PrintJobService.Add(printContext.PrintJob);

                // For item docking picking, a false result from server execution leads to a second
                // record.
                bool doExecuteResult = PrinterQueueManager.DoExcutePrintOnServer(printContext, printContext.PrintJob, dataResult);
                if (!doExecuteResult && jobKind == PrintJobKindEnum.ItemDockingPicking)
                {
                    // The same PrintJob object is changed and added again, so the first stored
                    // record stays as it was. The new record gets a fresh JobId and timestamps and
                    // BackEnd invocation, which puts it on the pull route.
                    printContext.PrintJob.JobId = Guid.NewGuid().ToString();  //复制一份给Queue角色打印
                    printContext.PrintJob.CreateAt = DateUtils.UtcTime;
                    printContext.PrintJob.UpdateAt = DateUtils.UtcTime;
                    printContext.PrintJob.InvokeType = PrintInvokeTypeEnum.BackEnd;
                    PrintJobService.Add(printContext.PrintJob);
                }

                return BooleanResult.Value(true);
            }
            return BooleanResult.Value(false, dataResult.PrintMessage);
        }

        /// <summary>
        /// Fails with the printer-not-set message when no configured printer exists, and with "Not
        /// need print" when the factory has no executor for the kind. The out context is non-null
        /// in the second case and after a failed validation, but carries no job in the second case.
        /// </summary>
        private BooleanResult BuildJob(PrintJobKindEnum jobKind, string businessNo, string itemIDStr, bool printAll, string machineID, PrintInvokeTypeEnum invokeType, bool isReprint, out PrintContext printContext, string opName = null)
        {
            printContext = GetPrintContext();
            if (printContext == null)
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.Printer_NotSetting));
            }
            IPrintExecutor printExecutor = PrintExecutorFactory.Factory(jobKind);
            if (printExecutor == null)
            {
                return BooleanResult.Value(false, "Not need print");
            }
            PrintJob printJob = new PrintJob();
            printJob.JobKind = jobKind;
            printJob.BusinessNo = businessNo;
            printJob.BusinessAttach = itemIDStr;
            printJob.PrintAll = printAll;
            printJob.MachineID = machineID;
            printJob.IsReprint = isReprint;
            printJob.OpName = opName;
            printJob.BranchId = QuokkaStaticConfig.BranchId;
            printJob.MerchantId = QuokkaStaticConfig.MerchantId;
            // With client printing on, every kind except drawer opening is forced to BackEnd,
            // whatever invoke type was passed in. So, for example, a Normal receipt call still
            // ends up stored for pulling.
            if (jobKind != PrintJobKindEnum.OpenCashDraw && QuokkaStaticConfig.Settings.ClientPrint)
            {
                printJob.InvokeType = PrintInvokeTypeEnum.BackEnd;
            }
            else
            {
                printJob.InvokeType = invokeType;
            }
            printJob.PrintResult = PrintExecuteResult.UnFetch;
            printContext.PrintJob = printJob;
            printContext.PrintExecutor = printExecutor;
            // Validation runs last, after the job and executor are on the context, because the
            // executor validates against the whole context.
            PrintBuildResult dataResult = printExecutor.Validate(printContext);
            if (dataResult.Result != PrintProcessResultEnum.Success)
            {
                return BooleanResult.Value(false, dataResult.PrintMessage);
            }
            return BooleanResult.Value(true);
        }

        /// <summary>
        /// Runs the server-side print processing first and then the printer task queue.
        /// </summary>
        public void PrintQueueProcess()
        {
            PrinterQueueManager.PrintServerProcess();
            PrinterQueueManager.PrinterTaskQueueProcess();
        }

        public IList<PrintJobDTO> ListJobs(PrintJobQuery query)
        {
            return EntityUtils.MapperList<PrintJob, PrintJobDTO>(PrintJobService.ListJobs(query));
        }
        public IList<PrintJobDTO> ListActiveAsyncPrintJobs(PrintJobActiveQuery query)
        {
            return EntityUtils.MapperList<PrintJob, PrintJobDTO>(PrinterQueueManager.ListActiveAsyncPrintJobs(query));
        }
        /// <summary>
        /// 打印客户端获取Job的内容
        /// </summary>
        public PrintResp GetActiveAsyncPrintJob(string jobId, bool devicePrint)
        {
            // Without client printing and without a device request, nothing is looked up and
            // NotNeed is returned.
            if (!QuokkaStaticConfig.Settings.ClientPrint && !devicePrint)
            {
                return new PrintResp() { Result = PrintProcessResultEnum.NotNeed };
            }
            var printJob = PrintJobService.GetById(jobId);
            return BuildPrintResp(printJob, devicePrint);
        }

        /// <summary>
        /// Always starts from NotNeed and returns it for a missing job, a kind with no executor, or
        /// an executor reporting NotNeed. Only a job with content for every printer and a
        /// successful status update gives Success.
        /// </summary>
        private PrintResp BuildPrintResp(PrintJob printJob, bool devicePrint)
        {
            var printResult = new PrintResp() { Result = PrintProcessResultEnum.NotNeed };
            if (printJob == null)
            {
                return printResult;
            }
            if (printJob.CanBePrinter(1))
            {
                var printExecutor = PrintExecutorFactory.Factory(printJob.JobKind);
                if (printExecutor == null)
                {
                    return printResult;
                }
                var printContext = this.GetPrintContext();
                printContext.PrintJob = printJob;
                var dataResult = printExecutor.Print(printContext);
                if (dataResult.Result == PrintProcessResultEnum.NotNeed)
                {
                    return printResult;
                }
                IList<PrintJobRespItem> items = new List<PrintJobRespItem>();
                bool allowPrint = true;
                // If any printer in the build fails ValidatePrintScope for this caller, allowPrint
                // turns false. Then nothing is returned, even for printers that passed, and the
                // job's status is left unchanged.
                foreach (var printItem in dataResult.Items)
                {
                    if (!printItem.Printer.ValidatePrintScope(devicePrint))
                    {
                        allowPrint = false;
                    }
                    else
                    {
                        var printer = new PrinterResp()
                        {
                            ModelType = printItem.Printer.ModelType,
                            PortSetting = printItem.Printer.PortSetting,
                            PrinterName = printItem.Printer.PrinterName,
                            PrinterNo = printItem.Printer.PrinterNo,
                            PrinterType = printItem.Printer.GetPrinterType()
                        };
                        items.Add(new PrintJobRespItem()
                        {
                            Printer = printer,
                            Copies = printItem.Copies,
                            Commands = printItem.Command.GetCommands().MapperList<CommandItem, PrintResp.PrintCommand>()
                        });
                    }
                }
                if (allowPrint)
                {
                    if (items.Any())
                    {
                        // The job is marked Fetched before the commands go out. If that update
                        // returns false, the built items are dropped and NotNeed is returned.
                        if (UpdatePrintJobStatus(printJob, PrintExecuteResult.Fetched, "pull"))
                        {
                            printResult.Result = PrintProcessResultEnum.Success;
                            printResult.AddItem(dataResult.PrintJobId, dataResult.JobKind, items);
                            return printResult;
                        }
                    }
                    else
                    {
                        // An allowed build with no printer items is cancelled so it is not offered
                        // again.
                        UpdatePrintJobStatus(printJob, PrintExecuteResult.Cancel, "no print content");
                    }
                }
            }
            else
            {
                // Jobs failing CanBePrinter(1) are cancelled here, on the pull path.
                UpdatePrintJobStatus(printJob, PrintExecuteResult.Cancel, "cannot be printed");
            }
            return printResult;
        }

        /// <summary>
        /// Wraps the new status in a completion request so that internal status changes take the
        /// same PrinterQueueManager route as client callbacks.
        /// </summary>
        private bool UpdatePrintJobStatus(PrintJob printJob, PrintExecuteResult printExecuteResult, string printMessage)
        {
            PrintCompeleteReq req = new PrintCompeleteReq()
            {
                JobId = printJob.JobId,
                PrintResult = printExecuteResult,
                PrintMessage = printMessage,
            };
            return PrinterQueueManager.PrintCompleteCallBack(printJob, req);
        }

        /// <summary>
        /// The job is looked up by id from the request, and whatever the lookup returns is passed
        /// on, including when nothing is found.
        /// </summary>
        public void PrintedCallBack(PrintCompeleteReq req)
        {
            PrinterQueueManager.PrintCompleteCallBack(PrintJobService.GetById(req.JobId), req);
        }

        /// <summary>
        /// Returns null when there is no printer device, no item list, or no item that passes
        /// IsConfigCompelete. BuildJob turns that null into the printer-not-set message.
        /// </summary>
        private PrintContext GetPrintContext()
        {
            var profileRoot = ProfileService.GetProfileRootCache();
            var printerDevice = PrinterDeviceService.GetPrinterDeviceFullFromCache();
            if (printerDevice == null || printerDevice.PrinterItems == null || printerDevice.PrinterItems.Where(x=>x.IsConfigCompelete()).Count()==0)
            {
                return null;
            }
            var machines = MachineService.ListAll(true);
            var pics = PictureMetaService.ListAll(false).Where(x => x.MetaType == PictureMeta.PictureMetaType.LogoForTicket);
            PictureMeta pictureMeta = null;
            // The loop does not stop at the first match, so the last ticket logo with a non-empty
            // URL wins. For example, with three ticket logos of which the second and third have
            // URLs, the third is used.
            foreach (var pic in pics)
            {
                if (pic.PictureUrl != "")
                {
                    pictureMeta = pic;
                }
            }
            var printContext = new PrintContext()
            {
                ProfilePrintFormat = profileRoot.PrintFormatInfo,
                ProfilePrintOption = profileRoot.PrintOptionInfo,
                ProfilePrinter = profileRoot.PrinterInfo,
                ProfileBranch = profileRoot.BranchInfo,
                ProfileGeneral = profileRoot.GeneralInfo,
                PrinterDevice = printerDevice,
                Machines = machines,
                SysPrintOptions = profileRoot.SysPrintOption,
                SysPaymentOption = profileRoot.SysPaymentOption,
                SysPrintFormat = profileRoot.SysPrintFormat,
                ReceiptLogo = pictureMeta
            };
            return printContext;
        }

        /// <summary>
        /// The printer number becomes the business number and the serialized printer item the
        /// attachment. The machine id is the fixed text "PrintTest".
        /// </summary>
        public BooleanResult PrintTestPage(PrinterDeviceItem printerDeviceItem, PrintInvokeTypeEnum printInvokeType = PrintInvokeTypeEnum.Normal)
        {
            return AddPrintJob(PrintJobKindEnum.PrintTestPage, printerDeviceItem.PrinterNo.ToString(), JsonHelper.SerializeObject(printerDeviceItem), true, "PrintTest", printInvokeType);
        }

        /// <summary>
        /// A missing pair or a pair without integrated receipts returns true with "No Need Print",
        /// so callers see success although no job was added. Otherwise the receipt text is queued
        /// BackEnd with an empty business number.
        /// </summary>
        public BooleanResult PrintEftReceipt(string machineId, int Seq, string text,bool reprint=false)
        {
            var pair = EftMachinePairService.GetPairByMachineIDAndSeq(machineId, Seq);
            if(pair==null || pair.IntegratedReceipt == false)
            {
                return BooleanResult.Value(true, "No Need Print");
            }
            return AddPrintJob(PrintJobKindEnum.EftReceipt, "", text, true,machineId, PrintInvokeTypeEnum.BackEnd);
        }
        /// <summary>
        /// Same check as PrintEftReceipt, but the job carries the order number and operator name
        /// and is always flagged as a reprint.
        /// </summary>
        public BooleanResult PrintEftReceiptWithOpInfo(string machineId, int Seq, string text, string OrderNo, string opName,bool reprint = false)
        {
            var pair = EftMachinePairService.GetPairByMachineIDAndSeq(machineId, Seq);
            if (pair == null || pair.IntegratedReceipt == false)
            {
                return BooleanResult.Value(true, "No Need Print");
            }
            return AddPrintJob(PrintJobKindEnum.EftReceipt, OrderNo, text, true, machineId, PrintInvokeTypeEnum.BackEnd,true, null, opName);
        }

        /// <summary>
        /// Free text is queued as a BackPrintText job for pulling, with an empty business number.
        /// </summary>
        public BooleanResult PrintText(string machineId, string text)
        {
            return AddPrintJob(PrintJobKindEnum.BackPrintText, "", text, true, machineId, PrintInvokeTypeEnum.BackEnd);
        }

        /// <summary>
        /// Passes the cutoff date straight to the task queue service, which decides which tasks are
        /// removed.
        /// </summary>
        public void ClearOldPrinterTask(DateTime endDate)
        {
            this.PrinterTaskQueueService.ClearPrinterTask(endDate);
        }

    }
}
