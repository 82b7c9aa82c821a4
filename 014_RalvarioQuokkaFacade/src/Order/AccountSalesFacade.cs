/*
 * Handles a guest's account (credit) sales. It emails per-guest statements, runs scheduled bulk
 * sends at a configured frequency, lists unpaid sales by guest, creates account pay orders, and
 * spreads received payments over outstanding sales. sendAllStatement decides whether today is a
 * send day and then calls sendStatement once per guest. createPayOrder stores an order in Init
 * status. payAccountOrder later loads that order by number, marks it Success and applies the paid
 * amount to the guest's unpaid sales, oldest first, inside one unit of work. Collaborators are
 * supplied through Ninject property injection.
 */
using Ninject;
using System;
using System.Linq;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Facade.Dtos.AccountOrder;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Order.Service.Domain.VO;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Facade.Order
{
    public class AccountSalesFacade
    {
        /// <summary>
        /// The injected services are set by the Ninject kernel after construction, so a facade
        /// created with plain new has null collaborators.
        /// </summary>
        [Inject]
        public IAccountPayRecvService AccountPayRecvService { get; set; }

        [Inject]
        public IAccountPayOrderService AccountPayOrderService { get; set; }

        [Inject]
        public ISequenceRepository SequenceRepository { get; set; }

        [Inject]
        public IAccountSalesService AccountSalesService { get; set; }

        [Inject]
        public IGuestService GuestService { get; set; }

        [Inject]
        public IProfileService ProfileService { get; set; }

        [Inject]
        public IPushProcessRepository PushProcessRepository { get; set; }

        /// <summary>
        /// Returns false when the guest has no email, when no sales fall into the statement, or
        /// when any exception is thrown; the exception is logged and not rethrown. If frequency
        /// matches no case of the switch, salesList stays empty and the method returns false.
        /// </summary>
        public ResponseMessage sendStatement(long guestId, int frequency = 0)
        {
            try
            {
                var guestResp = GuestService.getGuestById(RequestContext.MerchantId, RequestContext.BranchId, guestId);
                // A missing guest record, a null email and an empty email all count as "no email",
                // and the method ends before any sales are queried.
                if (guestResp.Data == null || guestResp.Data.Email == null || guestResp.Data.Email.Length == 0)
                {
                    LogHelper.Info($"sendStatement to guest:{guestId}, but email is empty", "sendStatement");
                    return ResponseMessage.BoolMessage(false);
                }

                var profileRoot = ProfileService.GetProfileRootCache();
                // Holds every unpaid sale of the guest, whatever its date. In Disable mode all of
                // them are listed; in the timed modes only those older than the window are added.
                var allList = AccountSalesService.QueryGuestNotPayList(guestId);
                LogHelper.Info($"begin send statement to {guestId}", "sendStatement");

                List<AccountSales> salesList = new List<AccountSales>();
                IEnumerable<AccountSalesStatementItem> items;
                string startTimeStr = "";
                // Sets the default end date for the timed modes; Disable mode replaces it with
                // today's date.
                string endTimeStr = DateUtils.NowTime.ToString(QuokkaConstants.DATE_FORMAT_YYDDMM_DOT);
                AccountSalesEmailFrequency emailFrequency = (AccountSalesEmailFrequency)frequency;

                DateTime startTime = DateTime.Today;
                switch (emailFrequency)
                {
                    case AccountSalesEmailFrequency.Disable:
                        // Used here only to read the first order date as the statement start. That
                        // date belongs to the first sale in the query's order, because sorting by
                        // CreatedAt happens later.
                        items = allList.Select(acc => new AccountSalesStatementItem
                        {
                            orderNo = acc.OrderNo,
                            orderDate = acc.CreatedAt.ToString(QuokkaConstants.DATE_FORMAT_YYDDMM_DOT),
                            dueAmount = DigitHelper.MoneyToCent(acc.GetNotPayAmount())
                        });
                        if (allList.Count > 0)
                        {
                            startTimeStr = items.First().orderDate;
                            endTimeStr = startTime.ToString(QuokkaConstants.DATE_FORMAT_YYDDMM_DOT);
                            salesList.AddRange(allList);
                        }
                        break;
                    // Takes the guest's sales from the last 7 days, then adds unpaid sales created
                    // before the window so older debt still appears. Sales inside the window are
                    // not added twice, because the second filter keeps only CreatedAt < startTime.
                    // The window starts at the current time minus 7 days, but its end passed to
                    // the query is DateTime.Today.
                    case AccountSalesEmailFrequency.Weekly:
                        startTime = DateUtils.NowTime.AddDays(-7);
                        salesList = AccountSalesService.QueryGuestAccountSalseList(guestId, startTime, DateTime.Today);
                        startTimeStr = startTime.ToString(QuokkaConstants.DATE_FORMAT_YYDDMM_DOT);
                        salesList.AddRange(allList.Where(x => x.CreatedAt < startTime));
                        break;
                    case AccountSalesEmailFrequency.Fortnightly:
                        startTime = DateUtils.NowTime.AddDays(-14);
                        salesList = AccountSalesService.QueryGuestAccountSalseList(guestId, startTime, DateTime.Today);
                        startTimeStr = startTime.ToString(QuokkaConstants.DATE_FORMAT_YYDDMM_DOT);
                        salesList.AddRange(allList.Where(x => x.CreatedAt < startTime));
                        break;
                    case AccountSalesEmailFrequency.Monthly:
                        startTime = DateUtils.NowTime.AddMonths(-1);
                        salesList = AccountSalesService.QueryGuestAccountSalseList(guestId, startTime, DateTime.Today);
                        startTimeStr = startTime.ToString(QuokkaConstants.DATE_FORMAT_YYDDMM_DOT);
                        salesList.AddRange(allList.Where(x => x.CreatedAt < startTime));
                        break;
                }

                if (salesList.Count == 0)
                {
                    LogHelper.Info($"sendStatement to guest:{guestId}, but sales is empty", "sendStatement");
                    return ResponseMessage.BoolMessage(false);
                }



                // Sorting by creation time makes the statement lines, and any carried-over debt,
                // appear chronologically.
                salesList.Sort((x, y) => x.CreatedAt.CompareTo(y.CreatedAt));
                // A sale that is partly paid (PaidAmount > 0 and below SalesAmount) is labelled
                // "(Opening Balance)". For example, SalesAmount 100 with PaidAmount 40 gets the
                // label and shows the unpaid 60 through MoneyToCent. A fully paid sale from the
                // window shows a zero due amount and no label.
                items = salesList.Select(acc => new AccountSalesStatementItem
                {
                    orderNo = (acc.SalesAmount > acc.PaidAmount && acc.PaidAmount > 0) ? $"{acc.OrderNo}(Opening Balance)" : acc.OrderNo,
                    orderDate = acc.CreatedAt.ToString(QuokkaConstants.DATE_FORMAT_YYDDMM_DOT),
                    dueAmount = DigitHelper.MoneyToCent(acc.GetNotPayAmount())
                });

                // The balance is summed from sale lines only, before payment lines are appended.
                // Listed payments therefore do not reduce balanceDue.
                int balanceDue = items.Sum(x => x.dueAmount);
                List<AccountSalesStatementItem> morelist = items.ToList();
                // Only in Disable mode, successful payments from the statement start date until
                // now are appended after all sale lines as "Payment" entries. They are not merged
                // into the date order.
                if (emailFrequency == AccountSalesEmailFrequency.Disable)
                {
                    IFormatProvider format = System.Globalization.CultureInfo.CurrentCulture;
                    // startTimeStr is parsed back into a date using the format it was written with. It is
                    // only filled in when there was at least one unpaid sale, and the empty-list
                    // case has already returned.
                    DateTime dt = DateTime.ParseExact(startTimeStr, QuokkaConstants.DATE_FORMAT_YYDDMM_DOT, format);
                    var plist = AccountPayOrderService.getGuestSuccessPayOrders(guestId, dt, DateUtils.NowTime);
                    var payItems = plist.Select(order => new AccountSalesStatementItem
                    {
                        orderNo = "Payment",
                        orderDate = order.PayDate.Value.ToString(QuokkaConstants.DATE_FORMAT_YYDDMM_DOT),
                        dueAmount = DigitHelper.MoneyToCent(order.OrderPaidAmount)
                    });
                    morelist.AddRange(payItems);
                }

                // Branch ABN, company name and payment detail and terms come from the cached
                // profile. sendTime uses its own fixed pattern, unlike the statement dates.
                var command = new AccountSalesStatementCommand
                {
                    email = guestResp.Data.Email,
                    abn = profileRoot.BranchInfo.ABN,
                    accPaymentDetail = profileRoot.SysPaymentOption.ACC_PAYMENT_DETAIL,
                    accPaymentTerms = profileRoot.SysPaymentOption.ACC_PAYMENT_TERMS,
                    storeName = profileRoot.BranchInfo.CompanyName,
                    guestId = guestId,
                    balanceDue = balanceDue,
                    startTime = startTimeStr,
                    endTime = endTimeStr,
                    items = morelist,
                    sendTime = DateUtils.NowTime.ToString("yyyy-MM-dd HH:mm:ss")
                };

                AccountSalesService.SendStatementEmail(command);
                LogHelper.Info($"send statement to {guestId} complete", "sendStatement");
                return ResponseMessage.BoolMessage(true);
            }
            catch (Exception e)
            {
                LogHelper.Error(e, "sendStatement");
                return ResponseMessage.BoolMessage(false);
            }

        }


        /// <summary>
        /// Reads the configured frequency and sends nothing unless today is that frequency's send
        /// day. sendStatement catches its own exceptions, so one failing guest does not stop the
        /// loop.
        /// </summary>
        public void sendAllStatement()
        {
            var root = this.ProfileService.GetProfileRootCache();
            var frequency = (AccountSalesEmailFrequency)root.SysPaymentOption.ACC_SALE_EMAIL_FREQUENCY;
            bool sendFlag = false;
            var now = DateTime.Today;
            DateTime startTime = DateTime.Today;
            switch (frequency)
            {
                // A frequency value outside the listed cases ends the run silently, without a log
                // line.
                default:
                    return;
                case AccountSalesEmailFrequency.Disable:
                    LogHelper.Info($"AccountSalesEmailFrequency is disable", "sendAllStatement");
                    return;
                case AccountSalesEmailFrequency.Weekly:
                    // Weekly statements go out on Mondays and cover the previous seven days.
                    if (now.DayOfWeek == DayOfWeek.Monday)
                    {
                        sendFlag = true;
                        startTime = now.AddDays(-7);
                    }
                    break;
                case AccountSalesEmailFrequency.Fortnightly:
                    // Fortnightly sends happen on Mondays whose week number is even. The week
                    // number comes from the current culture's calendar, using first-four-day weeks
                    // starting Monday. Week 10 sends, week 11 does not.
                    if (now.DayOfWeek == DayOfWeek.Monday
                        && System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(now, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday) % 2 == 0)
                    {
                        sendFlag = true;
                        startTime = now.AddDays(-14);
                    }
                    break;
                case AccountSalesEmailFrequency.Monthly:
                    // Monthly sends happen on the first day of the month and cover the previous
                    // month. For example, on 1 March the window starts on 1 February.
                    if (now.Day == 1)
                    {
                        sendFlag = true;
                        startTime = now.AddMonths(-1);
                    }
                    break;
            }
            if (!sendFlag)
            {
                LogHelper.Info($"today is {now.ToString("yyyy-MM-dd")},not send statement", "sendAllStatement");
                return;
            }
            // Only guests with at least one sale in the window are chosen. A guest whose only debt
            // is older gets no statement in this run, even though sendStatement would include that
            // older debt.
            var salesList = AccountSalesService.QueryAccountSalesList(startTime, now);
            var map = salesList.Select(sales => sales.GuestId).Distinct();
            LogHelper.Info($"today is {now.ToString("yyyy-MM-dd")},begin send statement, guest count:{map.Count()}", "sendAllStatement");

            foreach (long guestId in map)
            {
                // The same frequency is passed on, so each guest's statement uses the window that
                // triggered the run.
                sendStatement(guestId, ((int)frequency));
            }

        }

        /// <summary>
        /// Groups every unpaid sale by guest, maps each group to DTOs and sets each item's
        /// NeedPayAmount. It then refreshes guest names from the guest service. A failure during
        /// the refresh is logged, and the list is still returned with the names stored on the
        /// sales.
        /// </summary>
        public RespMessage<IEnumerable<GuestHoldAccountSalesDTO>> GetNotPaySalesByGuest()
        {
            List<GuestHoldAccountSalesDTO> result = new List<GuestHoldAccountSalesDTO>();
            var allList = AccountSalesService.QueryNotPayList();
            var dict = allList.GroupBy(x => x.GuestId);
            foreach (var grp in dict)
            {
                GuestHoldAccountSalesDTO guestHoldItem = new GuestHoldAccountSalesDTO();
                guestHoldItem.GuestId = grp.Key;
                guestHoldItem.Items = EntityUtils.MapperList<AccountSales, AccountSalesDTO>(grp.ToList());
                // The name comes from the first mapped sale in the group. It may be replaced below
                // by the guest service's current name.
                guestHoldItem.GuestName = guestHoldItem.Items[0].GuestName;
                foreach (AccountSalesDTO item in guestHoldItem.Items)
                {
                    item.NeedPayAmount = item.GetNotPayAmount();
                }
                result.Add(guestHoldItem);
            }
            try
            {
                var allGuestResp = GuestService.QueryAllGuests(RequestContext.MerchantId, RequestContext.BranchId);
                // When the guest service returns no guests, the stored names are kept unchanged.
                if (allGuestResp.Data.RecordList.Count() > 0)
                {
                    foreach (GuestHoldAccountSalesDTO item in result)
                    {
                        if (allGuestResp.Data.RecordList.Any(x => x.Id == item.GuestId))
                        {
                            var guest = allGuestResp.Data.RecordList.First(x => x.Id == item.GuestId);
                            // A changed name is written back to all of that guest's account sales,
                            // so later queries return the refreshed name.
                            if (guest != null && guest.UserName != item.GuestName)
                            {
                                item.GuestName = guest.UserName;
                                AccountSalesService.UpdateAccountSalesGuestName(item.GuestId, item.GuestName);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("UpdateAccountSalesGuestName error", e);
            }
            return RespMessage<IEnumerable<GuestHoldAccountSalesDTO>>.Success(result);
        }

        /// <summary>
        /// Filters the full unpaid list in memory for one guest. With no match it still returns
        /// success, with only GuestId set and Items and GuestName left at their defaults.
        /// </summary>
        public RespMessage<GuestHoldAccountSalesDTO> GetNotPaySales(long guestId)
        {
            List<AccountSales> salesList = AccountSalesService.QueryNotPayList().Where(x => x.GuestId == guestId).ToList();
            GuestHoldAccountSalesDTO guestHoldItem = new GuestHoldAccountSalesDTO();
            guestHoldItem.GuestId = guestId;
            if (salesList.Count > 0)
            {
                guestHoldItem.Items = EntityUtils.MapperList<AccountSales, AccountSalesDTO>(salesList);
                guestHoldItem.GuestName = guestHoldItem.Items[0].GuestName;
                foreach (AccountSalesDTO item in guestHoldItem.Items)
                {
                    item.NeedPayAmount = item.GetNotPayAmount();
                }
            }
            return RespMessage<GuestHoldAccountSalesDTO>.Success(guestHoldItem);
        }

        /// <summary>
        /// The new order records only the amount due and the operator details. All paid, fee and
        /// change fields start at zero, PayDate is null and the status is Init until
        /// payAccountOrder settles it.
        /// </summary>
        public RespMessage<AccountPayOrder> createPayOrder(CreateAccountPayOrderReq req)
        {

            AccountPayOrder newOrder = new AccountPayOrder()
            {
                AccountPayOrderNo = QuokkaConstants.ACCOUNT_PAY_ORDER_PREX + GetNewAccountOrderNo(),
                Amount = req.Amount,// 需要支付的金额
                GuestId = req.GuestId,
                MachineID = req.MachineID,

                OpName = req.OpName,
                PaidAmount = 0,// 支付的金额
                Status = AccountPayOrderStatus.Init,
                OrderDate = DateUtils.NowTime,
                PayDate = null,
                OrderPaidAmount = 0,//实际支付
                PayBy = "",
                Notes = "",
                ChangeAmount = 0,
                RoundingAmount = 0,
                SpecialCharge = 0,
                Surcharge = 0,
                Tips = 0

            };
            AccountPayOrderService.Add(newOrder);
            return RespMessage<AccountPayOrder>.Success(newOrder);
        }





        /// <summary>
        /// Marks the pay order as successful, then allocates the paid amount to the guest's unpaid
        /// sales, oldest first. Every update happens inside one UnitOfWork, and Complete is reached
        /// only after the loop finishes, so an exception skips it.
        /// </summary>
        public RespMessage<AccountPayOrder> payAccountOrder(PayAccountOrderReq req)
        {

            var order = AccountPayOrderService.GetById(req.AccountPayOrderNo);
            using (var uow = new UnitOfWork())
            {
                // PaidAmount and OrderPaidAmount are added to their existing values, each less the
                // rounding. For example, 0 + 50.05 − 0.05 gives 50.00.
                order.PaidAmount = order.PaidAmount + req.PaidAmount - req.RoundingAmount;
                order.PayDate = DateUtils.NowTime;
                order.Notes = req.Notes;
                order.ChangeAmount = req.ChangeAmount;
                order.RoundingAmount = req.RoundingAmount;
                order.PayBy = req.PayBy;
                order.OpName = req.OpName;
                order.MachineID = req.MachineID;
                order.Surcharge = req.Surcharge;
                order.SpecialCharge = req.SpecialCharge;
                order.Status = AccountPayOrderStatus.Success;
                order.OrderPaidAmount = order.OrderPaidAmount + req.OrderPaidAmount - req.RoundingAmount;
                AccountPayOrderService.UpdateById(order, order.AccountPayOrderNo);
                // Sorting by CreatedAt applies the payment to the oldest debt first.
                var notPaySalesList = AccountSalesService.QueryGuestNotPayList(order.GuestId);
                notPaySalesList.Sort((x, y) => x.CreatedAt.CompareTo(y.CreatedAt));
                // The amount to allocate comes from OrderPaidAmount less rounding, not from
                // PaidAmount.
                decimal remainAmonut = req.OrderPaidAmount - req.RoundingAmount;
                foreach (AccountSales salesItem in notPaySalesList)
                {

                    decimal currPaidAmount = 0;
                    // Each sale receives the smaller of what is left and its unpaid amount. For
                    // example, with unpaid 30 and 50 and a payment of 60, the first sale gets 30
                    // and the second gets 30, leaving 20 unpaid on the second.
                    if (remainAmonut >= salesItem.GetNotPayAmount())
                    {
                        currPaidAmount = salesItem.GetNotPayAmount();
                    }
                    else
                    {
                        currPaidAmount = remainAmonut;
                    }
                    salesItem.PaidAmount += currPaidAmount;
                    // Credit is set only when the sale is fully paid off by this allocation.
                    if (salesItem.GetNotPayAmount() == 0)
                    {
                        salesItem.Credit = true;
                    }
                    AccountSalesService.UpdateAccountSales(salesItem);
                    // A receipt is recorded for each sale touched, linking the pay order number to
                    // the sale's order number with the amount applied to that sale.
                    AccountPayRecv item = new AccountPayRecv()
                    {
                        PayBy = req.PayBy,
                        PaidAmount = currPaidAmount,
                        AccountDate = DateUtils.NowTime,
                        Notes = req.Notes,
                        OpName = req.OpName,
                        MachineID = req.MachineID,

                        OrderNo = req.AccountPayOrderNo,
                        GuestId = order.GuestId,
                        PaymentActivityBuzId = salesItem.OrderNo
                    };
                    AccountPayRecvService.Add(item);
                    // The sale's push flag is reset after its paid amount changes.
                    PushProcessRepository.ResetPushFlag(salesItem.OrderNo);

                    remainAmonut -= currPaidAmount;
                    // The loop stops once the payment is used up. Money left after every unpaid
                    // sale is settled is not allocated anywhere.
                    if (remainAmonut <= 0)
                    {
                        break;
                    }


                }
                uow.Complete();
            }
            return RespMessage<AccountPayOrder>.Success(order);
        }

        /// <summary>
        /// Returns a five-character date sequence for the deployment type under key "COMMEN_01".
        /// createPayOrder adds the account pay order prefix in front of it.
        /// </summary>
        private string GetNewAccountOrderNo()
        {
            int len = 5;
            return SequenceRepository.GetNextDateSequence(QuokkaStaticConfig.DeployType, "COMMEN_01", len);
        }
    }
}
