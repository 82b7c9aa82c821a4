/*
 * Builds daily sales reports from a request and sends one on as an email payload. GetDailyReport
 * and ListJournal turn the comma-separated machine IDs and the order type into filters, query the
 * injected report service, and map the results to DTOs. SendReportEmail does not fetch data
 * itself: it takes a DailyReportDTO, such as the one GetDailyReport returns, and adds branch
 * profile details, print-option switches and formatted dates. It then posts the result as JSON to
 * a service URL scoped to the current merchant. Both services are filled by Ninject property
 * injection, so they stay null if the class is built outside the container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Query.Service.Application;
using Ralvario.Quokka.Query.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Report
{
    public class ReportFacade
    {
        [Inject]
        public IReportService ReportService { get; set; }
        [Inject]
        public IProfileService ProfileService { get; set; }

        public DailyReportDTO GetDailyReport(DaiyReportReq reportReq)
        {
            // Stays null when the request has no machine IDs, so the service gets null rather than
            // an empty list.
            IList<string> machineIDs = null;
            if (!string.IsNullOrWhiteSpace(reportReq.MachineIDs))
            {
                // Splits on commas and drops empty entries, so "A,,B," becomes [A, B]; spaces are
                // not trimmed, so "A, B" yields "A" and " B".
                machineIDs=reportReq.MachineIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            int? billKind = null;
            // OrderTypeEnum.None leaves billKind null; any other type is converted to its bill
            // kind and passed as an int.
            if (reportReq.OrderType != OrderTypeEnum.None)
            {
                var kind = OrderTypeAndKindConverter.ToBillKind(reportReq.OrderType);
                billKind =(int)kind;
            }

            // IncludePriceZeroItem is passed here only; ListJournal does not forward it.
            return EntityUtils.Mapper<DailyReport,
                DailyReportDTO>(ReportService.GetDailyReport(reportReq.StartTime, reportReq.EndTime,
                machineIDs, billKind, reportReq.OpName, reportReq.IncludePriceZeroItem));
        }

        /// <summary>
        /// Parses machine IDs and order type exactly as GetDailyReport does, so keep the two blocks
        /// in step when changing either.
        /// </summary>
        public IEnumerable<DailyReportJournalDTO> ListJournal(DaiyReportReq reportReq)
        {
            IList<string> machineIDs = null;
            if (!string.IsNullOrWhiteSpace(reportReq.MachineIDs))
            {
                machineIDs = reportReq.MachineIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            int? billKind = null;
            if (reportReq.OrderType != OrderTypeEnum.None)
            {
                BillKindEnum kind = OrderTypeAndKindConverter.ToBillKind(reportReq.OrderType);
                billKind = (int)kind;
            }
            return EntityUtils.MapperList<DailyReportJournal, DailyReportJournalDTO>(ReportService.ListJournal(reportReq.StartTime, reportReq.EndTime,
                machineIDs, billKind, reportReq.OpName));
        }


        /// <summary>
        /// send daily report email
        /// </summary>
        /// <param name="req"></param>
        /// <param name="dailyReport"></param>
        /// <returns></returns>
        public RespMessage<string> SendReportEmail(SendDailyReportEmailCommand req, DailyReportDTO dailyReport)
        {
            var dailyReportMainDTO = new DailyReportEmailMainDTO();
            // BranchInfo, PrintOptionInfo, SysPaymentOption and SysPrintOption of this cached
            // profile are dereferenced below without null checks.
            var profileRoot = ProfileService.GetProfileRootCache();
            // Runs before the explicit assignments below, so those overwrite any value the
            // property copy set.
            EntityUtils.CopySimplePropeties(dailyReport, dailyReportMainDTO);
            dailyReportMainDTO.localCurrency = FormatHelper.LocalSystemCurrency();

            //branch info
            dailyReportMainDTO.branchName = profileRoot.BranchInfo.CompanyName;
            dailyReportMainDTO.abn = profileRoot.BranchInfo.ABN;
            dailyReportMainDTO.tel = profileRoot.BranchInfo.Telephone;
            dailyReportMainDTO.fax = profileRoot.BranchInfo.Fax;
            dailyReportMainDTO.address = profileRoot.BranchInfo.Address;
            dailyReportMainDTO.email = req.Email;
            dailyReportMainDTO.pph = dailyReport.PPH;
            dailyReportMainDTO.surchargeName = profileRoot.BranchInfo.SurchargeName;
            dailyReportMainDTO.specialChargeName = profileRoot.SysPaymentOption.SpecialChargeName;
            dailyReportMainDTO.otherChargeName = profileRoot.BranchInfo.OtherChargeName;
            dailyReportMainDTO.packageChargeName = Quokka.Common.Config.QuokkaMessage.GetMessage(Common.QuokkaMessageType.PackageChargeName);
            dailyReportMainDTO.deliveryFeeName = Quokka.Common.Config.QuokkaMessage.GetMessage(Common.QuokkaMessageType.DeliveryChargeName);

            //category
            dailyReportMainDTO.onAccountPay = dailyReport.OnAccountPay;
            dailyReportMainDTO.onAccountSales = dailyReport.OnAccountSales;
            dailyReportMainDTO.categoryList = dailyReport.CategoryList;
            // When the option is off, itemGroupList keeps whatever value it already had rather
            // than receiving the group list.
            if (profileRoot.PrintOptionInfo.PrintGroupSalesOnDailyReport)
            {
                dailyReportMainDTO.itemGroupList = dailyReport.ItemGroupList;
            }
            decimal depositAmount = 0;
            // Changes the items of dailyReport.RecvAcctList in place, so the caller's DTO also
            // sees the new PrintPayBy values.
            foreach (var item in dailyReport.RecvAcctList)
            {
                item.PrintPayBy = item.PayBy;
                // The match ignores case, so "GiftCard" and "deposit" both get an asterisk prefix,
                // for example "*GiftCard".
                if (item.PayBy.ToUpper().Equals("GIFTCARD") || item.PayBy.ToUpper().Equals("DEPOSIT"))
                {
                    item.PrintPayBy = $"*{item.PayBy}";
                    if (item.PayBy.ToUpper().Equals("DEPOSIT"))
                    {
                        // Assigned rather than added, so with deposit entries of 10 and 5 the last
                        // one wins and payByDepositValue is 5.
                        depositAmount = item.Amount;
                    }
                }
            }
            
            dailyReportMainDTO.recvAcctList = dailyReport.RecvAcctList;
            dailyReportMainDTO.payByDepositValue = depositAmount;
            dailyReportMainDTO.discountList = dailyReport.DiscountList;

            
            dailyReportMainDTO.itemList = dailyReport.ItemList;

            //Delete Statistics
            if (!profileRoot.PrintOptionInfo.PrintVoidItemOnDailyReport)
            {
                dailyReportMainDTO.voidAmount = 0;
                dailyReportMainDTO.voidQty = 0;
            }

            
            //OPGN Qty
            if (profileRoot.PrintOptionInfo.PrintNonSalesOpenDrawerOnDailyReport)
            {
                // The flag is set only when the print option is on and the request names an
                // operator.
                if (!string.IsNullOrEmpty(req.OpName))
                {
                    dailyReportMainDTO.printNonSalesOpenDrawerOnDailyReport = true;
                }
            }
            if (profileRoot.PrintOptionInfo.PrintDateOnDailyReport)
            {
                // Uses slashes, while the report range below uses dashes.
                dailyReportMainDTO.printTime = DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss");
            }
            dailyReportMainDTO.reportStartDate = req.StartTime.ToString("dd-MM-yyyy HH:mm:ss");
            dailyReportMainDTO.reportEndDate = req.EndTime.ToString("dd-MM-yyyy HH:mm:ss");
            if (!string.IsNullOrWhiteSpace(req.OpName))
            {
                dailyReportMainDTO.opName = req.OpName;
            }
            if (!string.IsNullOrWhiteSpace(req.MachineIDs))
            {
                dailyReportMainDTO.machineIDs = req.MachineIDs;
            }

            dailyReportMainDTO.gstName = profileRoot.SysPrintOption.GetGstName();
            dailyReportMainDTO.currency = FormatHelper.LocalSystemCurrency();

            // With merchant 42 this gives "{ServiceUrl}/api/vs/order/42/daily-report".
            var url = string.Format("{0}/api/vs/order/{1}/daily-report", StaticConfig.Settings.ServiceUrl, RequestContext.MerchantId);

            // The helper's response message is returned to the caller unchanged.
            return new HttpHelper<string>().HTTPJsonPost(url, dailyReportMainDTO);
        }
    }
}
