/*
 * Runs server-side printing in two stages. PrintServerProcess reads recent active print jobs and
 * builds one PrintContext per pass. For each job, the executor for its kind builds commands, and
 * DoExcutePrint stores one PrinterTask per printer, pushes it onto a consumer queue keyed by port
 * setting, and records the job's completion. The consumer handler and PrinterTaskQueueProcess feed
 * tasks to DoExcutePrinterTask, which sends the command and saves the task's result. Both polling
 * entry points share one static lock and return at once when client printing is configured.
 */
using Newtonsoft.Json;
using Ninject;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Hardware.Service;

namespace Ralvario.Quokka.Facade.Print
{
    public class PrinterQueueManager
    {
        /// <summary>
        /// Replaced on each PrintServerProcess pass and read by QueueContains; it starts as an
        /// empty list, so QueueContains is false before the first pass.
        /// </summary>
        private static IEnumerable<PrintJob> sJobListQueue = new List<PrintJob>();

        /// <summary>
        /// Shared by PrintServerProcess and PrinterTaskQueueProcess, so a pass of either one blocks
        /// a concurrent pass of both.
        /// </summary>
        private static object _queueLockObj = new object();

        /// <summary>
        /// Tasks are pushed under their printer's port setting. The handler skips tasks created
        /// more than ten minutes ago, re-reads each task from storage, and skips it if it is
        /// already marked Success, so a duplicate push or an earlier print does not print it twice.
        /// DropOldest is the System.Threading.Channels mode that discards the oldest waiting item
        /// when a bounded channel is full.
        /// </summary>
        private static ThreadConsumerPerTopicQueue<string, PrinterTask> printerTaskConsumerQueue 
            = new ThreadConsumerPerTopicQueue<string, PrinterTask>(
                (printer, printerTask) => 
                {
                    try
                    {
                        if (printerTask == null) { return; }
                        if (printerTask.CreateAt.AddMinutes(10) < DateUtils.UtcTime) { return; }

                        // The stored copy replaces the pushed one, so the success check and retry
                        // count use the latest saved state.
                        printerTask = PrinterTaskQueueService.GetPrinterTaskById(printerTask.TaskId);
                        if(printerTask == null) {  return; }

                        //printing result's SUCCESS type
                        if(printerTask.PrintResult == PrinterTaskExecuteResult.Success) { return; }

                        PrinterQueueManager.DoExcutePrinterTask(printerTask);

                        // Pauses the handler for 300 ms after each task it sends.
                        Thread.Sleep(300);
                    }
                    catch (Exception e)
                    {
                        LogHelper.Error(e.Message, e);
                    }

                }, 10
                ,System.Threading.Channels.BoundedChannelFullMode.DropOldest);

        /// <summary>
        /// Each of these properties resolves the service from the Ninject kernel on every access.
        /// </summary>
        private static Ralvario.Quokka.Data.Service.Application.IPrintJobQueueService PrintJobQueueService
        { get { return StaticUtility.Kernel.Get<IPrintJobQueueService>(); }
        }

        private static Ralvario.Quokka.Data.Service.Application.IPrinterDeviceService PrinterDeviceService { 
            get { return StaticUtility.Kernel.Get<IPrinterDeviceService>(); }
        }

        private static Ralvario.Quokka.Data.Service.Application.IPrinterDeviceItemService PrinterDeviceItemService
        {
            get { return StaticUtility.Kernel.Get<IPrinterDeviceItemService>(); }
        }

        private static Ralvario.Quokka.Data.Service.Application.IProfileService ProfileService
        { get { return StaticUtility.Kernel.Get<IProfileService>(); }
        }

        private static Ralvario.Quokka.Data.Service.Application.IMachineService MachineService
        { get{ return StaticUtility.Kernel.Get<IMachineService>(); }
        }

        private static Ralvario.Quokka.Data.Service.Application.IPrintJobService PrintJobService
        { get { return StaticUtility.Kernel.Get<IPrintJobService>(); }
        }

        private static Ralvario.Quokka.Data.Service.Application.IPrinterTaskQueueService PrinterTaskQueueService
        { get { return StaticUtility.Kernel.Get<IPrinterTaskQueueService>(); }
        }

        private static Ralvario.Quokka.Data.Service.Application.IPictureMetaService PictureMetaService
        { get { return StaticUtility.Kernel.Get<IPictureMetaService>(); }
        }

        /// <summary>
        /// Prints one stored task directly, without the age or already-succeeded checks the
        /// consumer handler applies.
        /// </summary>
        public static void printOneTask(string taskId)
        {
            var entity = PrinterTaskQueueService.GetPrinterTaskById(taskId);
            DoExcutePrinterTask(entity);
        }

        public static IEnumerable<PrintJob> ListActiveAsyncPrintJobs(PrintJobActiveQuery query)
        {
            // Passes a window from ten minutes ago to one second ago, both in UTC, to the service.
            DateTime tmStart = DateUtils.UtcTime.AddMinutes(-10);
            DateTime tmEnd = DateUtils.UtcTime.AddSeconds(-1);
            return PrintJobQueueService.ListActiveAsyncPrintJobs(query, tmStart, tmEnd);
        }

        public static void PrintServerProcess()
        {
            if (QuokkaStaticConfig.Settings.ClientPrint)
            {
                return;
            }

            // TryEnter does not wait: if any pass of either polling method holds the lock, this
            // call simply returns.
            if (!Monitor.TryEnter(_queueLockObj))
            {
                return;
            }

            try
            {
                sJobListQueue = ListActiveAsyncPrintJobs(null);

                if (sJobListQueue != null && sJobListQueue.Count() > 0)
                {
                    // The context is built once and shared by every job in the pass; DoExcutePrint
                    // sets its PrintJob to each job in turn.
                    PrintContext printContext = GetPrintContext();

                    foreach (var recordItem in sJobListQueue)
                    {
                        DoExcutePrintOnServer(printContext, recordItem);
                        Thread.Sleep(300);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e.Message, e);
            }
            finally
            {
                Monitor.Exit(_queueLockObj);
            }
        }

        /// <summary>
        /// Sets the request context to the configured merchant and branch before the service calls,
        /// then loads the printer by the task's PrinterNo and deserializes the stored ESC command.
        /// Each call counts as one more retry. The result is Fail unless PrintProcessor reports
        /// Success, and the task is saved with its message and update time.
        /// </summary>
        private static PrinterTaskExecuteResult DoExcutePrinterTask(PrinterTask printerTask)
        {
            Ralvario.Infrastructure.Common.Entities.RequestContext.SetValue(QuokkaStaticConfig.MerchantId,
                QuokkaStaticConfig.BranchId);
            PrinterDeviceItem printerDevice = PrinterDeviceItemService.GetById(printerTask.PrinterNo);
            EscCommand escCommand = JsonConvert.DeserializeObject<EscCommand>(printerTask.Command);
            PrintProcessResultEnum printReturnEnum = PrintProcessor.Print(printerDevice, escCommand, out string printMsg, printerTask.Copies);
            printerTask.PrintMessage = printMsg;
            printerTask.RetryTimes = printerTask.RetryTimes + 1;
            printerTask.PrintResult = PrinterTaskExecuteResult.Fail;

            if(printReturnEnum == PrintProcessResultEnum.Success)
            {
                printerTask.PrintResult = PrinterTaskExecuteResult.Success;
            }

            printerTask.UpdateAt = DateUtils.UtcTime;

            PrinterTaskQueueService.UpdatePrinterTask(printerTask);

            return printerTask.PrintResult;
        }

        public static void PrinterTaskQueueProcess()
        {
            if (QuokkaStaticConfig.Settings.ClientPrint)
            {
                return;
            }

            if (!Monitor.TryEnter(_queueLockObj)) { 
                return; 
            }

            try
            {
                DateTime dtStart = DateUtils.UtcTime.AddMinutes(-10);
                // Lists tasks not yet printed since ten minutes ago, and pushes them to the
                // consumer queue instead of printing them on this thread.
                IEnumerable<PrinterTask> sPrinterTaskQueue = PrinterTaskQueueService.ListNoPrintedPrinterTasks(dtStart, 3);

                if(sPrinterTaskQueue == null || sPrinterTaskQueue.Count() == 0) { 
                    return; 
                }

                foreach(var recordItem in sPrinterTaskQueue)
                {
                    // Tasks without a port setting have no queue key and are left unqueued.
                    if(recordItem.PortSetting != null)
                    {
                        printerTaskConsumerQueue.Push(recordItem.PortSetting, recordItem);
                    }

                }
            }
            catch (Exception e) { 
                LogHelper.Error(e.Message, e);
            }
            finally { 
                Monitor.Exit(_queueLockObj);
            }
        }

        /// <summary>
        /// Returns null when the cached device has no printer item with a complete configuration.
        /// The receipt logo is the last ticket-logo picture whose PictureUrl differs from the empty
        /// string.
        /// </summary>
        private static PrintContext GetPrintContext()
        {
            ProfileRoot profileRoot = ProfileService.GetProfileRootCache();
            PrinterDevice printerDevice = PrinterDeviceService.GetPrinterDeviceFullFromCache();
            if (printerDevice == null || printerDevice.PrinterItems == null || printerDevice.PrinterItems.Where(x => x.IsConfigCompelete()).Count() == 0)
            {
                return null;
            }

            IEnumerable<Machine> machines = MachineService.ListAll(true);

            IEnumerable<PictureMeta> metas = PictureMetaService.ListAll(false).Where(x => x.MetaType == PictureMeta.PictureMetaType.LogoForTicket);
            PictureMeta receiptLogo = null;
            foreach (var meta in metas)
            {
                if(meta.PictureUrl != "")
                {
                    receiptLogo = meta;
                }
            }          
            PrintContext printContext = new PrintContext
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
                ReceiptLogo = receiptLogo
            };

            return printContext;
        }

        /// <summary>
        /// Makes up to two attempts, 200 ms apart, and returns true as soon as an attempt gives
        /// anything other than PrintFail. For example, PrintFail on attempt 1 and NoPrint on
        /// attempt 2 gives true; PrintFail twice gives false.
        /// </summary>
        public static bool DoExcutePrintOnServer(PrintContext printContext, PrintJob pJobListRecord, PrintBuildResult printBuildResult = null)
        {
            int circleRetryTimes = 1;
            while (circleRetryTimes <= 2)
            {
                if (DoExcutePrint(printContext, pJobListRecord, circleRetryTimes, printBuildResult) != PrintExecuteResult.PrintFail)
                {
                    return true;
                }
                circleRetryTimes++;
                Thread.Sleep(200);
            }
            return false;
        }

        /// <summary>
        /// Execeute Print job
        /// </summary>
        private static PrintExecuteResult DoExcutePrint(PrintContext printContext, PrintJob pJobListRecord, int circleRetryTimes, PrintBuildResult printBuildResult = null)
        {
            try
            {              
                // The attempt number goes to the job's own CanBePrinter check, which decides
                // whether this attempt may print.
                if (pJobListRecord.CanBePrinter(circleRetryTimes))
                {
                    // Setting the job lets the context's printer lookups fall back to this job's
                    // machine.
                    printContext.PrintJob = pJobListRecord;
                    IPrintExecutor printExecutor = PrintExecutorFactory.Factory(pJobListRecord.JobKind);
                    if (printExecutor != null)
                    {
                        bool bAllPrinterItemOK = true;
                        bool bAnyTaskQueued = false;
                        PrintCompeleteReq printCompeleteReq = new PrintCompeleteReq { PrintResult = PrintExecuteResult.Init};                       

                        // A supplied build result is used as given; otherwise the executor builds
                        // one on each attempt.
                        if (printBuildResult == null)
                        {
                            printBuildResult = printExecutor.Print(printContext);
                        }
                        
                        if (printBuildResult.Result == PrintProcessResultEnum.Success)
                        {
                            string printerMsg = null;
                            foreach (var item in printBuildResult.Items)
                            {
                                // A printer outside its print scope is skipped; if every printer
                                // is skipped, the job's completion is not recorded by this pass.
                                if (!item.Printer.ValidatePrintScope(false))
                                {
                                    bAllPrinterItemOK = false;
                                    continue;
                                }

                                PrinterTask task = new PrinterTask
                                {
                                    ModelType = item.Printer.ModelType,
                                    PortType = item.Printer.PortType,
                                    PortSetting = item.Printer.PortSetting,
                                    RetryTimes = 0,
                                    JobId = pJobListRecord.JobId,
                                    BusinessNo = pJobListRecord.BusinessNo,
                                    PrintResult = PrinterTaskExecuteResult.Init,
                                    PrintMessage = printerMsg,
                                    Command = JsonConvert.SerializeObject(item.Command),
                                    PrinterName = item.Printer.PrinterName,
                                    PrinterNo = item.Printer.PrinterNo,
                                };

                                // Each task is stored before it is pushed, so the consumer's
                                // re-read by TaskId finds it.
                                PrinterTaskQueueService.AddTask(task);
                                printerTaskConsumerQueue.Push(task.PortSetting, task);
                                bAnyTaskQueued = true;
                            }
                           
                            // PrintSuccess here means the tasks were queued; each physical print
                            // outcome is saved later on its PrinterTask.
                            printCompeleteReq.PrintResult = PrintExecuteResult.PrintSuccess;
                        }
                        else if (printBuildResult.Result == PrintProcessResultEnum.NoPrint)
                        {
                            printCompeleteReq.PrintResult = PrintExecuteResult.NoPrint;
                            printCompeleteReq.PrintMessage = printBuildResult.PrintMessage;
                        }
                        else 
                        {
                            printCompeleteReq.PrintResult = PrintExecuteResult.PrintFail;
                            printCompeleteReq.PrintMessage = printBuildResult.PrintMessage;
                        }

                        // In the NoPrint and failure branches no printer is skipped, so completion
                        // is always recorded there.
                        if (bAllPrinterItemOK || bAnyTaskQueued) 
                        {
                            PrintCompleteCallBack(pJobListRecord, printCompeleteReq);
                            return printCompeleteReq.PrintResult;
                        }
                    }
                }

                // Returned when the job is not printable now, has no executor, or had every printer
                // skipped; the retry loop treats it as done.
                return PrintExecuteResult.NoPrint;
            }
            catch (Exception e)
            {
                // The job object gets PrintFail and the exception message, but PrintCompleted is
                // not called, so the returned PrintFail lets the retry loop try again.
                LogHelper.Error(e.Message, e);
                pJobListRecord.SetTryPrint(PrintExecuteResult.PrintFail);
                pJobListRecord.PrintMessage = e.Message;
                return PrintExecuteResult.PrintFail;
            }
        }

        /// <summary>
        /// Returns false and leaves the job untouched when there is no request or its result is
        /// still Init. Otherwise it copies the result and message onto the job, saves it, and calls
        /// the executor's AfterPrinted only when saving succeeded and the result is PrintSuccess,
        /// SentCmdSuccess or PrintPatialSuccess.
        /// </summary>
        public static bool PrintCompleteCallBack(PrintJob printJob, PrintCompeleteReq printCompeleteReq)
        {
            if(printCompeleteReq == null || printCompeleteReq.PrintResult == PrintExecuteResult.Init) { 
                return false;
            }

            printJob.SetTryPrint(printCompeleteReq.PrintResult);
            printJob.PrintMessage = printCompeleteReq.PrintMessage;
            bool bSuccess = PrintJobQueueService.PrintCompleted(printJob);
            if (bSuccess && (printCompeleteReq.PrintResult == PrintExecuteResult.PrintSuccess || printCompeleteReq.PrintResult == PrintExecuteResult.SentCmdSuccess || printCompeleteReq.PrintResult == PrintExecuteResult.PrintPatialSuccess))
            {
                IPrintExecutor printExecutor = PrintExecutorFactory.Factory(printJob.JobKind);
                if (printExecutor != null)
                {
                    printExecutor.AfterPrinted(printJob);
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Matches on business number, job kind and business attach against the jobs read by the
        /// latest PrintServerProcess pass only.
        /// </summary>
        public static bool QueueContains(PrintJob printJob)
        {
            return sJobListQueue.Any(x => x.BusinessNo == printJob.BusinessNo && x.JobKind == printJob.JobKind && x.BusinessAttach == printJob.BusinessAttach);
        }
    }
}
