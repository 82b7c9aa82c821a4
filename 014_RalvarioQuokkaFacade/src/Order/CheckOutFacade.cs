/*
 * Settles an order at checkout and then carries out the follow-up work that depends on the settled
 * order. Each payment item is first checked against its own source: a successful channel payment
 * record for device-linked methods, a payment-token check for offline-retail deposits, or a
 * balance check for gift cards. Only after every item passes does the order service close the
 * order, inside a per-command lock taken with SimpleSyncLocker. The updated order head returned by
 * that call then drives table release, drawer opening, print jobs and a CRM task, in that order.
 * Drawer and print failures are logged and swallowed, so they never undo a completed checkout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Employee.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Data;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Facade.Order
{

    /// <summary>
    /// Its collaborators are injected as properties by Ninject, so they are null until the kernel
    /// has filled them; the class holds no per-call state of its own.
    /// </summary>
    public class CheckOutFacade
    {
        [Inject]
        public IOrderService OrderService { get; set; }

        [Inject]
        public ITableSetService TableSetService { get; set; }

        [Inject]
        public IProfileService ProfileService { get; set; }

        [Inject]
        public PrintFacade PrintFacade { get; set; }

        [Inject]
        public CheckOutForCrmFacade CrmCheckOutFacade { get; set; }

        [Inject]
        public PrintJobListFacade PrintJobListFacade { get; set; }


        [Inject]
        public IChannelPaymentRecordRepository ChannelPaymentRecordRepository { get; set; }

        [Inject]
        public IAuthService AuthService { get; set; }

        [Inject]
        public ITeamsOrderService TeamsOrderService { get; set; }

        [Inject]
        public IPaymentMethodService PaymentMethodService { get; set; }

        [Inject]
        public TableSetLockerFacade TableSetLockerFacade { get; set; }

        [Inject]
        public TeamsOrderFacade TeamsOrderFacade { get; set; }
        
        [Inject]
        public IMachineLinkTableGroupService MachineLinkTableGroupService { get; set; }

        [Inject]
        public IGiftCardService GiftCardService { get; set; }

        [Inject] public IRecvAcctRepository RecvAcctRepository { get; set; }

        [Inject]
        public EftActivityFacade EftActivityFacade { get; set; }

        private static readonly object _lock = new object();

        /// <summary>
        /// Validation failures throw MessageException before anything is locked or changed. Once
        /// OrderService.CheckOut succeeds, the caller always receives a CheckOutResp unless table
        /// release or the CRM call throws.
        /// </summary>
        public CheckOutResp CheckOut(PayCommand command,bool splitCheckOut = false)
        {
          
            // The profile is read once up front and used both for the checkout call and for every
            // print and drawer decision below, so all of them see the same settings.
            var profileRoot = ProfileService.GetProfileRootCache();
            var orderHead = OrderService.GetOrderByOrderNo(command.OrderNo);

            var paymentMethods = PaymentMethodService.ListAll(false);
            foreach (var paymentItem in command.PaymentItems)
            {
                // A method counts as device-linked when its LinkToDevice is anything other than
                // the two excluded values, 不联动 and 付款将自动关闭. Only those methods must be backed by a
                // recorded channel payment.
                if (paymentMethods.Any(x => x.Payment == paymentItem.PayBy && x.LinkToDevice != LinkToDeviceEnum.不联动 && x.LinkToDevice != LinkToDeviceEnum.付款将自动关闭))
                {
                    // Only activities with Success status count, and this lookup is scoped to the
                    // exact order version being paid.
                    var chnActivitys = ChannelPaymentRecordRepository.ListValidPaymentActivity(command.OrderNo, command.OrderVersion, paymentItem.PayBy).Where(x => x.Status == Quokka.Payment.Service.Domain.Enums.PayActivityStatusEnum.Success);
                    // When no successful activity exists for this version, the item must name a
                    // specific record through Notes or ChannelOrderId, or the checkout is refused.
                    if (chnActivitys == null || chnActivitys.Count() == 0)
                    {
                        if (string.IsNullOrEmpty(paymentItem.Notes) && string.IsNullOrEmpty(paymentItem.ChannelOrderId))
                        {
                            throw new MessageException(QuokkaMessageType.不使用session无备注信息, "");
                        }
                        // This second lookup is not limited to the order version. A record is
                        // matched when either Notes or ChannelOrderId equals its BuzId as a
                        // string.
                        var allOrderActivity= ChannelPaymentRecordRepository.ListOrderPaymentActivity(command.OrderNo, paymentItem.PayBy).Where(x => x.Status == Quokka.Payment.Service.Domain.Enums.PayActivityStatusEnum.Success);
                        var channelRecord = allOrderActivity
                            .Where(x => paymentItem.Notes == (x.BuzId.ToString() ?? "") || paymentItem.ChannelOrderId == (x.BuzId.ToString() ?? "")).FirstOrDefault(); 

                        if (channelRecord == null)
                        {
                           throw new MessageException(QuokkaMessageType.自助收款记录不存在, paymentItem.PayBy);
                        }

                        //如果自助记录已经结账，就阻止二次结账
                        var recvAcctItem = RecvAcctRepository.ListByParentId(command.OrderNo).FirstOrDefault(x =>
                            x.Notes == (channelRecord.BuzId.ToString() ?? "")
                            || x.PaymentActivityBuzId == (channelRecord.BuzId.ToString() ?? ""));
                        // If a receivable-account line under this order already carries the
                        // record's BuzId in Notes or PaymentActivityBuzId, the record has been
                        // used once, and using it again is rejected.
                        if (recvAcctItem != null)
                        {
                            throw new MessageException(QuokkaMessageType.订单不能重复结账, "");
                        }
                      
                        // The matched record replaces the empty list, so the amount check below
                        // compares against that single record only.
                        chnActivitys = new List<Quokka.Payment.Service.Domain.ChannelPaymentActivity>() { channelRecord };
                    }
                    // The channel total includes tips, surcharge and special charge as well as the
                    // amount. A record of 40 + 5 + 2 + 0 gives 47, so a paid amount of 50 throws,
                    // while 47 or less passes.
                    var totalChnActivitys = chnActivitys.Sum(x => x.Amount+ x.Tips+x.Surcharge +x.Specialcharge);
                    if (paymentItem.PaidAmount > totalChnActivitys)
                    {
                        throw new MessageException(QuokkaMessage.GetMessage(QuokkaMessageType.自助收款记录金额不一致,paymentItem.PayBy,paymentItem.PaidAmount));
                    }
                }
                else if (orderHead.SourceKind == SourceKindEnum.OfflineRetail && paymentItem.IsDeposit())
                {
                    // The member's deposit password is verified for the exact amount being paid,
                    // converted to cents. Offline-retail deposits are the only items that take
                    // this path.
                    var verifyReq = new PaymentVerifyInfoCommand()
                    {
                        memberCode = orderHead.MemberID,
                        paymentKey = paymentItem.DepositPwd,
                        amount = DigitHelper.MoneyToCent(paymentItem.PaidAmount),
                    };
                    var vResp = AuthService.PaymentTokenVerify(verifyReq);
                    if (!vResp.isSuccess())
                    {
                        LogHelper.Info($"PaymentTokenVerify error:{vResp.Message}");
                        throw new MessageException(vResp.Message);
                    }
                }
                else if (paymentItem.IsGiftCardPayment() && !command.FromOnline())
                {
                    // The amount sent is PaidAmount times 100, cast to int, which drops any
                    // fraction. 12.34 becomes 1234, and 12.345 also becomes 1234.
                    var balResp = GiftCardService.GiftCardBalanceVerification(paymentItem.Notes,(int) (paymentItem.PaidAmount * 100));
                    if (!balResp.isSuccess())
                    {
                        throw new MessageException(balResp.Message);
                    }
                }
                else if (orderHead.SourceKind == SourceKindEnum.OfflineRetail)
                {
                    if (paymentItem.IsGiftCardPayment())
                    {
                       
                    }
                }
            }

            // The flag records whether this call took the lock, so the finally block releases only
            // a lock it owns. A failed Lock leaves the flag false.
            var locked = false;
            try
            {
                // A failed Lock means another checkout holds the same key; the resulting busy
                // exception also passes through the catch below, which logs it and rethrows it.
                if (!SimpleSyncLocker.Lock(command.LockKey))
                {
                    throw new MessageException(QuokkaMessageType.订单繁忙,"");
                }
                locked = true;
                // This call closes the order and returns the updated head. Everything after this
                // point works on that returned head, not on the one read before validation.
                orderHead = OrderService.CheckOut(command,splitCheckOut, profileRoot.PrintOptionInfo.AutoPrintInvoice,profileRoot.BranchInfo.Initial);
            }
            catch (Exception e)
            {
                // The whole command is logged as JSON next to the error before rethrowing, so the
                // failing payment items can be traced.
                LogHelper.Error(e);
                LogHelper.Info(JsonConvert.SerializeObject(command));
                throw e;
            }
            finally
            {
                // Release runs only when this caller took the lock, whether or not the checkout
                // threw.
                if (locked)
                {
                    SimpleSyncLocker.Release(command.LockKey);
                }
            }
            // Table cleanup runs only when the order is now fully paid, its BillKind is NoProcess
            // and it has a table number, which excludes partial and split payments that leave a
            // balance.
            if (orderHead.PaymentStatus == OrderPaymentStatusEnum.Paid && orderHead.BillKind == BillKindEnum.NoProcess&&!string.IsNullOrEmpty(orderHead.TableNo))
            {
                // Offline-retail orders do not change table status. All other orders mark their
                // table DIRTY, and RalvarioTO orders also have their external table lock released.
                if (orderHead.SourceKind != SourceKindEnum.OfflineRetail)
                {
                    TableSetService.UpdateTableStatus(orderHead.TableNo,TableStatusEnum.DIRTY, false);
                    if (orderHead.SourceKind == SourceKindEnum.RalvarioTO)
                    {
                        var timelist = new List<RalvarioTOReleaseTableReq>();
                        var t = new RalvarioTOReleaseTableReq();
                        t.TableNo = orderHead.TableNo;
                        timelist.Add(t);
                        TableSetLockerFacade.ReleaseRalvarioTOTableSet(timelist);
                    }
                }

                // For a team order, the combination is first closed with status Finish, and then
                // every table in the team is released. Tables other than the order's own are also
                // marked DIRTY, because the order's own table was already handled above.
                if (!string.IsNullOrEmpty(orderHead.TeamNo))
                {
                    var ts = TableSetService.ListTableSetByTeamNo(orderHead.TeamNo);
                    this.TeamsOrderFacade.TableReleaseCombination(
                        new TableCombinationReq()
                        {
                            TableNoList = ts.Select(x => x.TableNo).ToList(),
                            status = TeamsOrderStatusEnum.Finish
                        }
                    );
                    foreach (TableSet i in ts)
                    {
                        TableSetService.ReleaseTableSet(i.TableNo, "", true);
                        var tb = i.TableNo;
                        if (tb != orderHead.TableNo)
                        {
                            TableSetService.UpdateTableStatus(tb, TableStatusEnum.DIRTY, false);
                            // An external lock is released only for tables flagged
                            // RalvarioTOTableLocked.
                            if (i.RalvarioTOTableLocked)
                            {
                                var timelist = new List<RalvarioTOReleaseTableReq>();
                                var t = new RalvarioTOReleaseTableReq();
                                t.TableNo = tb;
                                timelist.Add(t);
                                TableSetLockerFacade.ReleaseRalvarioTOTableSet(timelist);
                            }
                        }
                    }
                }


            }

            #region 结账成功后开钱柜

            // Opening the cash drawer is best-effort: any exception is logged and does not affect
            // the returned result.
            try
            {
                // Commands from online, or with no payment items, never open a drawer.
                if (command.PaymentItems != null && !command.FromOnline())
                {
                    // With OnlyOpenDrawerForCashPayment set, the drawer opens only when at least
                    // one item is paid by QuokkaConstants.CASH; otherwise any checkout opens it.
                    if (profileRoot.GeneralInfo.OnlyOpenDrawerForCashPayment)
                    {
                        if (command.PaymentItems.Any(x => x.PayBy == QuokkaConstants.CASH))
                        {
                            PrintFacade.OpenDrawerByConfigInBackEnd(new OpenDrawerReq()
                            {
                                MachineID = command.MachineID,
                                OpName = command.OpName,
                                BusinessNo = orderHead.OrderNo,
                                Reason = "check out"
                            });
                        }
                    }
                    else
                    {
                        PrintFacade.OpenDrawerByConfigInBackEnd(new OpenDrawerReq()
                        {
                            MachineID = command.MachineID,
                            OpName = command.OpName,
                            BusinessNo = orderHead.OrderNo,
                            Reason = "check out"
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }

            #endregion

            #region 结账打印及其他
            // Print jobs are queued asynchronously. A failure here is logged only, so the order
            // stays checked out even if nothing prints.
            try
            {
                string printListIdNotPrinted = string.Empty;
                string printListIdAdd = string.Empty;
                string printListIdCancel = string.Empty;
                var totalAmount = orderHead.SaleTotalAmount;
                var machineID = command.MachineID;
                // For POS dine-in orders, printing is routed to the first machine linked to the
                // real table, when one exists. Otherwise the command's machine is used.
                if (command.OpFrom == SourceKindEnum.POS && orderHead.OrderType == OrderTypeEnum.TableServiceDineIn)
                {
                    var machineLinkTables = MachineLinkTableGroupService.ListByTableNo(orderHead.RealTableNo);
                    if (machineLinkTables != null && machineLinkTables.Any())
                    {
                        machineID = machineLinkTables.FirstOrDefault().MachineID;
                    }
                }
                // A split checkout prints only once the order is Credit, that is, settled. A
                // normal checkout always reaches the slip check.
                if (!splitCheckOut || (splitCheckOut && orderHead.Credit))
                {
                    if (profileRoot.PrintOptionInfo.PrintPickupSlip)
                    {
                        // Pickup slips print for credited phone pickup, phone takeaway and
                        // quick-sale takeaway orders, for credited dine-in orders when
                        // DineInPriorityCheckout is set, and for any credited offline-retail
                        // order.
                        if (orderHead.SourceKind != SourceKindEnum.OfflineRetail 
                            && 
                            ((orderHead.OrderType == OrderTypeEnum.PhoneOrderPickUp
                              || orderHead.OrderType == OrderTypeEnum.PhoneOrderTakeaway
                              || orderHead.OrderType == OrderTypeEnum.QuickSaleTakeaway
                              || (orderHead.OrderType == OrderTypeEnum.TableServiceDineIn && profileRoot.BranchInfo.DineInPriorityCheckout))
                             && orderHead.Credit)
                            || (orderHead.SourceKind == SourceKindEnum.OfflineRetail && orderHead.Credit))
                        {
                            PrintFacade.AddPrintJob(PrintJobKindEnum.PrintPickupSlip, command.OrderNo, "",false, machineID, PrintInvokeTypeEnum.Asynchronous, orderHead.OpName);
                        }


                    }
                }

                if (!splitCheckOut || (splitCheckOut && orderHead.Credit))
                {
                    // Each order type has its own auto-print-bill option. Offline-retail orders
                    // print a bill regardless of those options.
                    if ((profileRoot.PrintOptionInfo.AutoPrintBill
                         && (orderHead.OrderType == OrderTypeEnum.FreeCheckIn
                             || orderHead.OrderType == OrderTypeEnum.TableServiceDineIn))
                        || (profileRoot.PrintOptionInfo.AutoPrintDeliveryBill && orderHead.OrderType == OrderTypeEnum.PhoneOrderDelivery)
                        || (profileRoot.PrintOptionInfo.AutoPrintTakeAwayBill && orderHead.OrderType == OrderTypeEnum.PhoneOrderTakeaway)
                        || (profileRoot.PrintOptionInfo.POSOrderList && orderHead.OrderType == OrderTypeEnum.QuickSaleTakeaway)
                        || (profileRoot.PrintOptionInfo.AutoPrintPickUpBill && orderHead.OrderType == OrderTypeEnum.PhoneOrderPickUp)
                        || (orderHead.SourceKind == SourceKindEnum.OfflineRetail)
                    )
                    {
                        PrintFacade.AddPrintJob(PrintJobKindEnum.PrintBill, command.OrderNo, "",false, machineID, PrintInvokeTypeEnum.Asynchronous, orderHead.OpName);
                    }

                }

                if (!splitCheckOut || (splitCheckOut && orderHead.Credit))
                {
                    if ((profileRoot.PrintOptionInfo.AutoPrintInvoice
                         && (orderHead.OrderType == OrderTypeEnum.FreeCheckIn
                             || orderHead.OrderType == OrderTypeEnum.TableServiceDineIn))
                        || (profileRoot.PrintOptionInfo.POSInvoice && orderHead.OrderType == OrderTypeEnum.QuickSaleTakeaway)
                        || (profileRoot.PrintOptionInfo.AutoPrintDeliveryInvoice && orderHead.OrderType == OrderTypeEnum.PhoneOrderDelivery)
                        || (profileRoot.PrintOptionInfo.AutoPrintTakeAwayInvoice && orderHead.OrderType == OrderTypeEnum.PhoneOrderTakeaway)
                        || (profileRoot.PrintOptionInfo.AutoPrintPickUpInvoice && orderHead.OrderType == OrderTypeEnum.PhoneOrderPickUp)
                    )
                    {
                        // Even when the invoice options match, an offline-retail order prints an
                        // invoice only once it is Credit.
                        if (orderHead.SourceKind != SourceKindEnum.OfflineRetail || (orderHead.SourceKind == SourceKindEnum.OfflineRetail && orderHead.Credit))
                        {
                            PrintFacade.AddPrintJob(PrintJobKindEnum.PrintInvoice, command.OrderNo, "",false, machineID, PrintInvokeTypeEnum.Asynchronous, orderHead.OpName);
                        }
                    }

                }

                // For settled orders whose held items may now print, the profile is read again so
                // the latest printer setup is used for building the job lists.
                if (orderHead.Credit && orderHead.HoldCanPrint())
                {
                    //都打印了再最后来释出账单
                    var profileRootNewest = ProfileService.GetProfileRootCache();
                    PrintJobListFacade.OutBuildPrintJobListId(orderHead.OrderItems, profileRootNewest,
                        out printListIdNotPrinted,
                        out printListIdAdd, out printListIdCancel, true);

                    // The three job-list ids are filled by OutBuildPrintJobListId; a print request
                    // is sent only when at least one of them is non-blank.
                    if (!string.IsNullOrWhiteSpace(printListIdNotPrinted) ||
                        !string.IsNullOrWhiteSpace(printListIdAdd) || !string.IsNullOrWhiteSpace(printListIdCancel))
                    {
                        PrintJobListFacade.PrintJobListPro(orderHead.OrderNo, printListIdNotPrinted,
                            false, orderHead.MachineID, command.OpFrom,
                            printListIdAdd, printListIdCancel);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }

            #endregion

            // The CRM task runs after printing and is not inside a try, so an exception there
            // reaches the caller even though the order is already closed.
            CrmCheckOutFacade.CrmTaskAsync(orderHead);

            // The response carries the version produced by OrderVersionResolver from the updated
            // head, so the client's next command is checked against the new order version.
            return CheckOutResp.ValueOf(orderHead.OrderNo,orderHead.TableNo,OrderVersionResolver.GetUpdateVersion(orderHead));

        }

        /// <summary>
        /// Runs the same flow with splitCheckOut set, which changes only the printing gates above.
        /// </summary>
        public CheckOutResp SplitCheckOut(SplitPayCommand command)
        {
           return this.CheckOut(command, true);
        }

        /// <summary>
        /// Returns false when the order is missing, not Credit, or has any item that is not voided.
        /// Otherwise the result comes from ReturnRecvAcct. An order with no items passes the void
        /// check and reaches ReturnRecvAcct.
        /// </summary>
        public bool OnlienOrderAllVoidCheckOut(PayCommand command)
        {
            var header = OrderService.GetOrderByOrderNo(command.OrderNo);
            if (header == null || !header.Credit || header.OrderItems.Any(n => !n.VoidFlag))
            {
                return false;
            }
            else
            {
                return this.OrderService.ReturnRecvAcct(command);
            }
        }

    }
}
