/*
 * Maps each print job kind to an executor object resolved from the Ninject kernel held by
 * StaticUtility. The map is built once, on the first call to Factory, and kept in a static field
 * for later calls. Factory takes a lock around the null check so only one caller runs Init, then
 * looks up the requested kind. Each executor is resolved once per map entry, so repeated requests
 * for a kind return the same cached object. Several kinds share one executor type, so related jobs
 * follow a single printing path.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Print.Bill;
using Ralvario.Quokka.Facade.Print.CashOut;
using Ralvario.Quokka.Facade.Print.CheckList;
using Ralvario.Quokka.Facade.Print.CrmDeposit;
using Ralvario.Quokka.Facade.Print.DailyReport;
using Ralvario.Quokka.Facade.Print.Declaration;
using Ralvario.Quokka.Facade.Print.GoWithMessage;
using Ralvario.Quokka.Facade.Print.Invoice;
using Ralvario.Quokka.Facade.Print.JobList;
using Ralvario.Quokka.Facade.Print.KdsDone;
using Ralvario.Quokka.Facade.Print.ParkingVoucher;
using Ralvario.Quokka.Facade.Print.Pickup;
using Ralvario.Quokka.Facade.Print.Taking;
using Ralvario.Quokka.Facade.Print.Test;
using Ralvario.Quokka.Facade.Print.Text;

namespace Ralvario.Quokka.Facade.Print
{
    public class PrintExecutorFactory
    {
        /// <summary>
        /// Null until the first Factory call; Init assigns a new dictionary and then fills it.
        /// </summary>
        static Dictionary<PrintJobKindEnum, IPrintExecutor> executorMap = null;

        /// <summary>
        /// Guards only the check-and-build step in Factory, not the lookup that follows it.
        /// </summary>
        static object _lock = new object();
        /// <summary>
        /// Each kind may be added only once, since Dictionary.Add throws ArgumentException on a
        /// repeated key.
        /// </summary>
        private static void Init()
        {
            executorMap = new Dictionary<PrintJobKindEnum, IPrintExecutor>();
            executorMap.Add(PrintJobKindEnum.PrintJobList, StaticUtility.Kernel.Get<JobListPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.PrintBill, StaticUtility.Kernel.Get<BillPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.PrintInvoice, StaticUtility.Kernel.Get<InvoicePrintExecutor>());
            executorMap.Add(PrintJobKindEnum.PrintCheckList, StaticUtility.Kernel.Get<CheckListPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.PrintPickupSlip, StaticUtility.Kernel.Get<PickupPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.PrintGoWithMessage, StaticUtility.Kernel.Get<GoWithMessageExecutor>());
            executorMap.Add(PrintJobKindEnum.PrintParkingVoucher, StaticUtility.Kernel.Get<ParkingVoucherPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.OpenCashDraw, StaticUtility.Kernel.Get<OpenDrawerPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.PayOut, StaticUtility.Kernel.Get<PayOutPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.PrintGiftCardPayment, StaticUtility.Kernel.Get<GiftCardPaymentPrintExecutor>());
            // EftReceipt, EftSignature and BackPrintText all resolve PrintTextPrintExecutor, so
            // these kinds share one text-printing path.
            executorMap.Add(PrintJobKindEnum.EftReceipt, StaticUtility.Kernel.Get<PrintTextPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.EftSignature, StaticUtility.Kernel.Get<PrintTextPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.PrintTestPage, StaticUtility.Kernel.Get<PrintTestPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.PrintDepositPayment, StaticUtility.Kernel.Get<PrintCrmDepositExecutor>());
            executorMap.Add(PrintJobKindEnum.KdsDonePrintJobList, StaticUtility.Kernel.Get<KdsPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.CashDeclaration, StaticUtility.Kernel.Get<DeclarationPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.CashFloat, StaticUtility.Kernel.Get<CashFloatPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.DailyReport, StaticUtility.Kernel.Get<DailyReportExecutor>());
            // CourseJobList reuses JobListPrintExecutor, the same type as PrintJobList.
            executorMap.Add(PrintJobKindEnum.CourseJobList, StaticUtility.Kernel.Get<JobListPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.TakingDetail, StaticUtility.Kernel.Get<TakingDetailPrintExecutor>());
            executorMap.Add(PrintJobKindEnum.BackPrintText, StaticUtility.Kernel.Get<PrintTextPrintExecutor>());
            // Initial also maps to JobListPrintExecutor, so it is printed like an ordinary job
            // list.
            executorMap.Add(PrintJobKindEnum.Initial, StaticUtility.Kernel.Get<JobListPrintExecutor>());
        }

        /// <summary>
        /// Returns the cached executor for printType, building the whole map on first use.
        /// </summary>
        public static IPrintExecutor Factory(PrintJobKindEnum printType)
        {
            lock (_lock)
            {
                // After the first call the map is non-null, so later callers skip Init and go
                // straight to the lookup.
                if (executorMap == null)
                {
                    Init();
                }
            }
            // A kind with no entry in Init has no executor: null, which callers take as nothing to print.
            executorMap.TryGetValue(printType, out var executor);
            return executor;
        }
    }
}
