/*
 * Pushes point-of-sale data from the local repositories to a remote accounting channel through
 * RalvarioNumbatRequestService, and keeps some state on the instance between runs. Process is the
 * entry point. It reads the channel config and resets state when the channel is stopped or its
 * client id changes. Then, in a fixed order, it pushes payment types, customers, menu item
 * accounts, menu category accounts, invoices and credit notes for orders from the last seven days
 * that have not been pushed yet. Account ids returned for the three built-in payment types go into
 * payTypeMap and the *Pushed flags, which the invoice and credit-note builders read later. Each
 * stage records its progress as flags on the order's PushProcess row, so later runs skip work that
 * is already done.
 */
using Ninject;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.DataSync.Service.Domain.Dtos;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity.PushCenter;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.DDD;
using System;
using Ralvario.Quokka.Common.Config;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.DataSync.Service.Domain.Entity;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.DataSync.Service.Domain.Enums;

namespace Ralvario.Quokka.DataSync.Service.Application.Impl
{
    /// <summary>
    /// The fields below persist between Process calls on the same instance. The flags and
    /// payTypeMap stop the built-in payment types and the placeholder customer from being pushed
    /// again only while the same instance is reused.
    /// </summary>
    public class PushCenterService : IPushCenterService
    {
        /// <summary>
        /// MerchantId and BranchId are refreshed from RequestContext at the start of every Process
        /// call. They are then passed on every remote request made during that run.
        /// </summary>
        private String MerchantId;
        private String BranchId;
        /// <summary>
        /// XeroClientId holds the client id from the last channel config seen. When the config
        /// reports a different id, init runs, so every payment type is treated as unpushed again.
        /// </summary>
        private String XeroClientId;

        /// <summary>
        /// Each of the first three flags becomes true once the built-in ONLINE, DEPOSIT or GFCARD
        /// payment type has got an account id back. CustomerPushed becomes true once the
        /// placeholder "CUSTOMER" contact was accepted. init sets all four to false.
        /// </summary>
        public bool OnlinePushed;
        public bool DepositPushed;
        public bool GiftCardPushed;
        public bool CustomerPushed;
        /// <summary>
        /// payTypeMap maps "ONLINE", "DEPOSIT" and "GIFTCARD" to their returned account ids. The
        /// gift card key is "GIFTCARD" even though that payment's Code is "GFCARD".
        /// CreateInvoiceMainPay and PushCreditNote read this map.
        /// </summary>
        public Dictionary<String, String> payTypeMap = new Dictionary<string, string>();
        [Inject]
        public IPaymentMethodRepository PaymentMethodRepository { get; set; }
        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }
        [Inject]
        public IOrderItemRepository OrderItemRepository { get; set; }
        [Inject]
        public IMenuItemRepository MenuItemRepository { get; set; }
        [Inject]
        public IRecvAcctRepository RecvAcctRepository { get; set; }

        [Inject]
        public IPushProcessService PushProcessService { get; set; }

        [Inject]
        public IPushProcessRepository PushProcessRepository { get; set; }

        [Inject]
        public IAccountPayRecvService AccountPayRecvService { get; set; }

        [Inject]
        public ISysParameterService SysParameterService { get; set; }
        [Inject]
        public Ralvario.Quokka.Product.Service.Domain.Repository.IMenuCategoryRepository MenuCategoryRepository { get; set; }

        /// <summary>
        /// This property is resolved from StaticUtility.Kernel on every access instead of being
        /// injected like the properties above.
        /// </summary>
        public SysParameterSetupFacade SysParameterSetupFacade { get { return StaticUtility.Kernel.Get<SysParameterSetupFacade>(); } }

        /// <summary>
        /// Clears the stored account ids of every payment method through CleanXeroIdByCodes,
        /// empties XeroClientId, the flags and payTypeMap. After this, the next push treats every
        /// payment type and the placeholder customer as new. It runs when the channel is stopped
        /// and when the client id changes.
        /// </summary>
        private void init()
        {
            var payMethods = PaymentMethodRepository.ListAll().ToList();
            PaymentMethodRepository.CleanXeroIdByCodes(payMethods.Select(payment => payment.Code));
            XeroClientId = "";
            OnlinePushed = false;
            DepositPushed = false;
            GiftCardPushed = false;
            CustomerPushed = false;
            payTypeMap = new Dictionary<string, string>();
        }


        public void Process()
        {
            // The merchant and branch come from static config and are set on the request context
            // first. MerchantId and BranchId are then read back from that context.
            RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            MerchantId = RequestContext.MerchantId;
            BranchId = RequestContext.BranchId;

            // A null response or a response with null Data ends the run before anything is read or
            // written.
            RespMessage<PushInvoiceChannalDTO> configResp = new RalvarioNumbatRequestService().GetChannelConfig();
            if (configResp != null && configResp.Data != null)
            {
                // A stopped channel resets all state and returns. Because of this, restarting the
                // channel pushes every payment type and the placeholder customer again.
                if (configResp.Data.StopFlag)
                {
                    init();
                    return;
                }
                // Example: stored id "" and config id "A" make init run, and the stored id becomes
                // "A". If the config id is null or empty, the ternary keeps the "" that init just
                // set.
                if (XeroClientId != configResp.Data.ClientId)
                {
                    init();
                    XeroClientId = string.IsNullOrEmpty(configResp.Data.ClientId) ? XeroClientId : configResp.Data.ClientId;
                }
                // This check comes after the client-id check. So a client change still resets
                // state even while pushing is disabled.
                if (!configResp.Data.PushEnable) return;
            }
            else
            {
                return;
            }

            // The list is kept mutable so that PlugPayType can append the built-in payment types
            // to it before they are all pushed together.
            var payments = PaymentMethodRepository.getNoSyncData().ToList();
            // PlugPayType runs while any of the three built-in types still lacks an account id. It
            // appends only the missing ones.
            if (!OnlinePushed || !DepositPushed || !GiftCardPushed)
            {
                PlugPayType(payments);
            }
            if (payments.Any())
            {
                PushPaytypeLists(payments);
            }
            // The cutoff is seven days before now, passed to GetNoPushData as a "yyyy-MM-dd
            // HH:mm:ss" string.
            DateTime useDateTime = DateTime.Now - new TimeSpan(7, 0, 0, 0);
            var orders = OrderHeadRepository.GetNoPushData(useDateTime.ToString("yyyy-MM-dd HH:mm:ss")).ToList();
            // The run returns early only when there are no orders and the placeholder customer was
            // already accepted. Otherwise it goes on, so the placeholder is still pushed on a run
            // with no orders.
            if (!orders.Any() && CustomerPushed)
            {
                return;
            }
            var pushLimits = new List<PushProcess>();
            // Every order seen in a run has PushTime increased by one and saved before any push,
            // so each attempt is counted even if a later stage fails. Example: the seventh run
            // that sees an order makes PushTime 7 and sets ABNORMAL. The check is for exactly 7.
            foreach (var order in orders)
            {
                order.PushTime++;
                if (order.PushTime == 7)
                {
                    order.PushStatus = Domain.Enums.PushStatusEnum.ABNORMAL;
                }
                PushProcessRepository.UpdateById(order, order.OrderNo);
                var recvAccts = RecvAcctRepository.ListByParentId(order.OrderNo);
                // An order with a refund receipt and no XeroCreditNoteFlag is collected for the
                // credit-note stage. Every other order gets XeroCreditNoteFlag set at once. The
                // continue skips only the else branch: collected orders still go through the
                // customer, account and invoice stages below, which read the full orders list.
                if (!order.XeroCreditNoteFlag && recvAccts.Any(recvAcct => RecvAcctPaymentFlagEnum.Refund.Equals(recvAcct.PaymentFlag)))
                {
                    pushLimits.Add(order);
                    continue;
                }
                else
                {
                    PushProcessService.UpdatePushProcess(new List<String>() { order.OrderNo }, Domain.Enums.UpFieldEnum.XeroCreditNoteFlag);
                }
            }
            // Orders with no customer name get XeroCustomerFlag set, both in memory and stored
            // with value 1, so the customer stage skips them. Their invoices and credit notes use
            // the "CUSTOMER" placeholder code instead.
            var limits = orders.Where(pp => string.IsNullOrEmpty(pp.CustomerName)).ToList();
            if (limits.Any())
            {
                limits.ForEach(nc => nc.XeroCustomerFlag = true);
                PushProcessRepository.UpdatePushProcess(limits.Select(nc => nc.OrderNo).ToList(), Domain.Enums.UpFieldEnum.XeroCustomerFlag, 1);
            }
            // The input to each stage is the orders that still miss that stage's flag, mapped from
            // PushProcess to OrderHead.
            var exportCustomers = EntityUtils.MapperList<PushProcess, OrderHead>(orders.Where(order => !order.XeroCustomerFlag)).ToList();
            if (!CustomerPushed)
            {
                // The placeholder contact uses OrderNo "CUSTOMER". PushCustomerLists sets
                // CustomerPushed when this OrderNo is in a batch the remote side accepted.
                OrderHead customizer = new OrderHead { CustomerName = "CUSTOMER", OrderNo = "CUSTOMER" };
                exportCustomers.Add(customizer);
            }
            var exportAccount = EntityUtils.MapperList<PushProcess, OrderHead>(orders.Where(order => !order.XeroAccountFlag)).ToList();
            var exportInvoice = EntityUtils.MapperList<PushProcess, OrderHead>(orders.Where(order => !order.XeroInvoiceFlag)).ToList();
            if (exportCustomers.Any())
            {
                PushCustomerLists(exportCustomers);
            }
            // The item account stage and the category account stage both take the same list. It
            // was built before PushXeroAccount sets XeroAccountFlag, so the category stage still
            // runs in the same pass.
            if (exportAccount.Any())
            {
                PushXeroAccount(exportAccount);
            }

            if (exportAccount.Any())
            {
                PushXeroCategoryAccount(exportAccount);
            }

            // Invoices come after the account stages because PushPosInoutMain holds back any order
            // that has an item with an account code but no account id yet.
            if (exportInvoice.Any())
            {
                PushPosInoutMain(exportInvoice);
            }

            if (pushLimits.Any())
            {
                List<OrderHead> creditNotes = EntityUtils.MapperList<PushProcess, OrderHead>(pushLimits).ToList();
                PushCreditNote(creditNotes);
            }
        }

        /// <summary>
        /// Appends in-memory PaymentMethod objects for the built-in types whose flag is still
        /// false. The gift card entry has Payment "GIFTCARD" but Code and XeroAccountCode "GFCARD".
        /// SaveAccountId matches on Code, so it sees "GFCARD".
        /// </summary>
        private void PlugPayType(List<PaymentMethod> payments)
        {
            if (!OnlinePushed)
            {
                PaymentMethod onlinePayment = new PaymentMethod();
                onlinePayment.Payment = "ONLINE";
                onlinePayment.Code = "ONLINE";
                onlinePayment.XeroAccountCode = "ONLINE";
                payments.Add(onlinePayment);
            }
            if (!DepositPushed)
            {
                PaymentMethod depositPayment = new PaymentMethod();
                depositPayment.Payment = "DEPOSIT";
                depositPayment.Code = "DEPOSIT";
                depositPayment.XeroAccountCode = "DEPOSIT";
                payments.Add(depositPayment);
            }
            if (!GiftCardPushed)
            {
                PaymentMethod giftCardPayment = new PaymentMethod();
                giftCardPayment.Payment = "GIFTCARD";
                giftCardPayment.Code = "GFCARD";
                giftCardPayment.XeroAccountCode = "GFCARD";
                payments.Add(giftCardPayment);
            }
        }

        /// <summary>
        /// Sends every given payment method in one request, one XeroAccountReq each. If XERO_CONFIG
        /// parameters exist, code and name are sent as they are; otherwise both get a "ZP-" prefix.
        /// Example: XeroAccountCode "VISA" and Payment "Visa" with no config send Code "ZP-VISA"
        /// and Name "ZP-Visa". OriginBuzPayCode carries the local Code so the returned rows can be
        /// matched back. The unit of work is completed only on success, and the method returns the
        /// remote success flag.
        /// </summary>
        public bool PushPaytypeLists(List<PaymentMethod> payments)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                var payTypeExports = new List<XeroAccountReq>();
                var sysParameter = SysParameterService.ListByParamType(SysParamTypeEnum.XERO_CONFIG);
                foreach (var payment in payments)
                {
                    var payExport = new XeroAccountReq();
                    if (sysParameter != null && sysParameter.Any())
                    {
                        payExport.Code = payment.XeroAccountCode;
                        payExport.Name = payment.Payment;
                    }
                    else
                    {
                        payExport.Code = $"ZP-{payment.XeroAccountCode}";
                        payExport.Name = $"ZP-{payment.Payment}";
                    }
                    payExport.OriginBuzPayCode = payment.Code;
                    payTypeExports.Add(payExport);
                }
                XeroAccountMainReq exportMainReq = new XeroAccountMainReq();
                exportMainReq.BranchId = BranchId;
                exportMainReq.Accounts = payTypeExports;
                exportMainReq.PushType = 1;
                var export = new RalvarioNumbatRequestService().PushPayTypes(MerchantId, exportMainReq);
                if (export.isSuccess())
                {
                    // Each returned row is matched to the first payment whose Code equals its
                    // OriginBuzPayCode. Returned rows with no match are ignored. A matched payment
                    // gets the account id, is saved by Code and is then passed to SaveAccountId.
                    foreach (XeroAccountDTO item in export.Data)
                    {
                        PaymentMethod paymentMethod = payments.FirstOrDefault(x => x.Code.Equals(item.OriginBuzPayCode));
                        if (paymentMethod != null)
                        {
                            paymentMethod.XeroAccountId = item.AccountID;
                            PaymentMethodRepository.UpdateById(paymentMethod, paymentMethod.Code);
                            SaveAccountId(item, paymentMethod);
                        }
                    }
                    unitOfWork.Complete();
                }
                return export.isSuccess();
            }
        }

        /// <summary>
        /// Only the codes ONLINE, DEPOSIT and GFCARD set a flag and add a map entry. Any other code
        /// does nothing here.
        /// </summary>
        private void SaveAccountId(XeroAccountDTO dto, PaymentMethod payment)
        {
            if ("ONLINE".Equals(payment.Code))
            {
                OnlinePushed = true;
                payTypeMap.Add("ONLINE", dto.AccountID);
            }
            if ("DEPOSIT".Equals(payment.Code))
            {
                DepositPushed = true;
                payTypeMap.Add("DEPOSIT", dto.AccountID);
            }
            if ("GFCARD".Equals(payment.Code))
            {
                GiftCardPushed = true;
                payTypeMap.Add("GIFTCARD", dto.AccountID);
            }
        }

        /// <summary>
        /// Drops orders with an empty customer name and keeps only the first order for each name.
        /// Example: orders A1 (Tom), A2 (Tom) and A3 (empty name) send one contact, built from A1.
        /// On success only the kept orders' numbers, A1 here, get XeroCustomerFlag. The
        /// placeholder's "CUSTOMER" number is passed along with them. Returns false when no name is
        /// left or the contact list is empty.
        /// </summary>
        public bool PushCustomerLists(List<OrderHead> customers)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                var exportCustomers = customers.Where(cus => !string.IsNullOrEmpty(cus.CustomerName)).GroupBy(item => item.CustomerName)
                    .Select(group => group.First()).ToList();
                if (exportCustomers.Any())
                {
                    var contacts = TranToPushContact(exportCustomers);
                    if (contacts.Count() == 0)
                    {
                        return false;
                    }
                    // Contacts are sent with SourceType 1 and OperateBy "system".
                    PushContactMainReq components = new PushContactMainReq() { BranchId = BranchId, OperateBy = "system", SourceType = 1, Contacts = contacts };
                    RespMessage<BooleanResult> export = new RalvarioNumbatRequestService().PushCustomers(MerchantId, components);
                    if (export.isSuccess())
                    {
                        var arrays = exportCustomers.Select(vc => vc.OrderNo).ToList();
                        PushProcessService.UpdatePushProcess(arrays, Domain.Enums.UpFieldEnum.XeroCustomerFlag);
                        // Find returns null when the placeholder is not in the batch, so
                        // CustomerPushed is only set when it was part of an accepted push.
                        var customerEntry = arrays.Find((String on) => { return "CUSTOMER".Equals(on); });
                        if (!string.IsNullOrEmpty(customerEntry))
                        {
                            CustomerPushed = true;
                        }
                        unitOfWork.Complete();
                    }
                    return export.isSuccess();
                }
                return false;
            }
        }

        /// <summary>
        /// For each order, loads its item codes and the matching menu items, and keeps those that
        /// have an account code but no account id. MergeAccountId can fill an id from another item
        /// that shares the code, and pushItem then filters again for items whose id is still empty.
        /// The orders list is filled but not read afterwards.
        /// </summary>
        public bool PushXeroAccount(List<OrderHead> accountProtos)
        {
            var allMenuItems = new List<MenuItem>();
            var orders = new List<OrderHead>();
            foreach (var order in accountProtos)
            {
                var itemCodes = OrderItemRepository.ListByParentId(order.OrderNo).ToList().Select(oi => oi.ItemCode).ToList();
                var menuItems = MenuItemRepository.ListByIds(itemCodes);
                menuItems = menuItems.Where(mi => !string.IsNullOrEmpty(mi.XeroAccountCode) && string.IsNullOrEmpty(mi.XeroAccountId));
                MergeAccountId(menuItems);
                orders.Add(order);
                var pushItem = menuItems.Where(mi => string.IsNullOrEmpty(mi.XeroAccountId)).ToList();
                allMenuItems.AddRange(pushItem);
            }
            var accountExports = new List<XeroAccountReq>();
            var sysParameter = SysParameterService.ListByParamType(SysParamTypeEnum.XERO_CONFIG);
            // With XERO_CONFIG parameters the account code is sent as it is; otherwise it gets a
            // "ZM-" prefix. In both cases Name repeats the code. OriginBuzPayCode carries the
            // ItemCode so the response can be mapped back to the item.
            foreach (var itemAccount in allMenuItems)
            {
                var accountExport = new XeroAccountReq();
                if (sysParameter != null && sysParameter.Any())
                {
                    accountExport.Code = itemAccount.XeroAccountCode;
                    accountExport.Name = itemAccount.XeroAccountCode;
                }
                else
                {
                    accountExport.Code = $"ZM-{itemAccount.XeroAccountCode}";
                    accountExport.Name = $"ZM-{itemAccount.XeroAccountCode}";
                }
                accountExport.OriginBuzPayCode = itemAccount.ItemCode;
                accountExports.Add(accountExport);
            }
            // Distinct here relies on how XeroAccountReq defines equality.
            accountExports = accountExports.Distinct().ToList();
            // When nothing needs pushing, every given order is marked with XeroAccountFlag and the
            // method returns true without a remote call.
            if (!accountExports.Any())
            {
                var arrayx = accountProtos.Select(x => x.OrderNo).ToList(); ;
                PushProcessService.UpdatePushProcess(arrayx, Domain.Enums.UpFieldEnum.XeroAccountFlag);
                return true;
            }
            XeroAccountMainReq export = new XeroAccountMainReq();
            export.BranchId = BranchId;
            export.PushType = 1;
            export.Accounts = accountExports;
            // On success, each returned row is matched to an item by ItemCode, which gets the
            // account id and is saved. All given orders then get XeroAccountFlag, in one unit of
            // work. On failure the flag stays unset, so the orders come back on the next run.
            var exporting = new RalvarioNumbatRequestService().PushMenuItemAccount(MerchantId, export);
            if (exporting.isSuccess())
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    foreach (XeroAccountDTO item in exporting.Data)
                    {
                        MenuItem menuItem = allMenuItems.FirstOrDefault(x => x.ItemCode.Equals(item.OriginBuzPayCode));
                        if (menuItem != null)
                        {
                            menuItem.XeroAccountId = item.AccountID;
                            MenuItemRepository.UpdateById(menuItem, menuItem.ItemCode);
                        }
                    }

                    var arrayv = accountProtos.Select(x => x.OrderNo).ToList(); ;
                    PushProcessService.UpdatePushProcess(arrayv, Domain.Enums.UpFieldEnum.XeroAccountFlag);
                    unitOfWork.Complete();
                }
            }
            return exporting.isSuccess();
        }



        /// <summary>
        /// Works like PushXeroAccount, but on the menu categories of the order lines, keyed by
        /// CategoryCode, and sent through the same PushMenuItemAccount call. On a successful push
        /// it stores category account ids but does not set XeroAccountFlag. It sets that flag only
        /// in the branch where nothing needs pushing.
        /// </summary>
        public bool PushXeroCategoryAccount(List<OrderHead> accountProtos)
        {
            var allMenuCategories = new List<MenuCategory>();
            var orders = new List<OrderHead>();
            foreach (var order in accountProtos)
            {
                var itemCodes = OrderItemRepository.ListByParentId(order.OrderNo).ToList().Select(oi => oi.CategoryCode).ToList();
                var menuCategories = MenuCategoryRepository.ListByIds(itemCodes);
                menuCategories = menuCategories.Where(mi => !string.IsNullOrEmpty(mi.XeroAccountCode) && string.IsNullOrEmpty(mi.XeroAccountId));
                MergeCategoryAccountId(menuCategories);
                orders.Add(order);
                var pushItem = menuCategories.Where(mi => string.IsNullOrEmpty(mi.XeroAccountId)).ToList();
                allMenuCategories.AddRange(pushItem);
            }
            var accountExports = new List<XeroAccountReq>();
            var sysParameter = SysParameterService.ListByParamType(SysParamTypeEnum.XERO_CONFIG);
            foreach (var itemAccount in allMenuCategories)
            {
                var accountExport = new XeroAccountReq();
                if (sysParameter != null && sysParameter.Any())
                {
                    accountExport.Code = itemAccount.XeroAccountCode;
                    accountExport.Name = itemAccount.XeroAccountCode;
                }
                else
                {
                    accountExport.Code = $"ZM-{itemAccount.XeroAccountCode}";
                    accountExport.Name = $"ZM-{itemAccount.XeroAccountCode}";
                }
                accountExport.OriginBuzPayCode = itemAccount.Code;
                accountExports.Add(accountExport);
            }
            accountExports = accountExports.Distinct().ToList();
            if (!accountExports.Any())
            {
                var arrayx = accountProtos.Select(x => x.OrderNo).ToList(); ;
                PushProcessService.UpdatePushProcess(arrayx, Domain.Enums.UpFieldEnum.XeroAccountFlag);
                return true;
            }
            XeroAccountMainReq export = new XeroAccountMainReq();
            export.BranchId = BranchId;
            export.PushType = 1;
            export.Accounts = accountExports;
            var exporting = new RalvarioNumbatRequestService().PushMenuItemAccount(MerchantId, export);
            if (exporting.isSuccess())
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    foreach (XeroAccountDTO item in exporting.Data)
                    {
                        MenuCategory menuItem = allMenuCategories.FirstOrDefault(x => x.Code.Equals(item.OriginBuzPayCode));
                        if (menuItem != null)
                        {
                            menuItem.XeroAccountId = item.AccountID;
                            MenuCategoryRepository.UpdateById(menuItem, menuItem.Code);
                        }
                    }
                    unitOfWork.Complete();
                }
            }
            return exporting.isSuccess();
        }


        /// <summary>
        /// For each distinct account code, loads every menu item with that code. If any of them has
        /// a non-null account id, that id is copied to all of them and each is saved. Example:
        /// items X (id null) and Y (id "a1") share a code, so X is saved with "a1". An empty-string
        /// id is not null, so it counts as existing here.
        /// </summary>
        private void MergeAccountId(IEnumerable<MenuItem> menuItems)
        {
            foreach (var accountCode in menuItems.Select(item => item.XeroAccountCode).Distinct().ToList())
            {
                var sameItems = MenuItemRepository.ListByAccountCode(accountCode).ToList();
                var exist = sameItems.FirstOrDefault(e => e.XeroAccountId != null);
                if (exist != null)
                {
                    sameItems.ForEach(e =>
                    {
                        e.XeroAccountId = exist.XeroAccountId;
                        MenuItemRepository.UpdateById(e, e.ItemCode);
                    });
                }
            }
        }

        /// <summary>
        /// Same merge as MergeAccountId, applied to menu categories and saved by category Code.
        /// </summary>
        private void MergeCategoryAccountId(IEnumerable<MenuCategory> menuCategories)
        {
            foreach (var accountCode in menuCategories.Select(item => item.XeroAccountCode).Distinct().ToList())
            {
                var sameItems = MenuCategoryRepository.ListByAccountCode(accountCode).ToList();
                var exist = sameItems.FirstOrDefault(e => e.XeroAccountId != null);
                if (exist != null)
                {
                    sameItems.ForEach(e =>
                    {
                        e.XeroAccountId = exist.XeroAccountId;
                        MenuCategoryRepository.UpdateById(e, e.Code);
                    });
                }
            }
        }

        /// <summary>
        /// Builds one contact per order. CustomerName is used as code, name and contact number, the
        /// address comes from CustomerAddress, the contact is marked as customer and not supplier,
        /// and the other text fields are empty.
        /// </summary>
        private List<PushContactDTO> TranToPushContact(List<OrderHead> customers)
        {
            List<PushContactDTO> result = new List<PushContactDTO>();
            foreach (var item in customers)
            {
                PushContactDTO pushContactDTO = new PushContactDTO();
                pushContactDTO.CustomerCode = item.CustomerName;
                pushContactDTO.Name = item.CustomerName;
                pushContactDTO.ContactNumber = item.CustomerName;
                pushContactDTO.FirstName = "";
                pushContactDTO.LastName = "";
                pushContactDTO.AccountsReceivableTaxType = "";
                pushContactDTO.AccountsPayableTaxType = "";
                pushContactDTO.Addresses = item.CustomerAddress;
                pushContactDTO.IsSupplier = 0;
                pushContactDTO.IsCustomer = 1;
                pushContactDTO.DefaultCurrency = "";
                pushContactDTO.PaymentTerms = "";
                result.Add(pushContactDTO);
            }
            return result;
        }

        /// <summary>
        /// Builds one invoice per order and sends all of them in a single request. Item lines are
        /// loaded without void lines and without ItemCode "----"; an order with no lines left is
        /// dropped with no message. An order that hits a missing menu item, an unpushed account or
        /// an unresolved payment type gets a Msg on its PushProcess row and is left out of the
        /// batch, so the next run tries it again.
        /// </summary>
        public bool PushPosInoutMain(List<OrderHead> orders)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                var temps = new List<OrderHead>();
                foreach (var order in orders)
                {
                    var orderItems = OrderItemRepository.ListByParentId(order.OrderNo).ToList();
                    orderItems = orderItems.Where(oi => !oi.VoidFlag && "----" != oi.ItemCode).ToList();
                    order.OrderItems = orderItems;
                    if (!orderItems.Any())
                    {
                        continue;
                    }
                    temps.Add(order);
                }
                var exports = new List<InvoiceMainDTO>();
                List<OrderHead> xeroOrders = new List<OrderHead>();
                foreach (var order in temps)
                {
                    var payDTOs = new List<InvoiceMainPayDTO>();
                    var subItems = new List<InvoiceItemDTO>();
                    // CustomerCode falls back to the "CUSTOMER" placeholder that Process pushes as
                    // a contact. The due date is three months after the order date.
                    var export = new InvoiceMainDTO()
                    {
                        OriBuzId = order.OrderNo,
                        CustomerCode = string.IsNullOrEmpty(order.CustomerName) ? "CUSTOMER" : order.CustomerName,
                        ReferenceSn = order.OrderNo,
                        InvoiceDate = order.OrderDate.ToString("yyyy-MM-dd HH:mm:ss"),
                        DueDate = order.OrderDate.AddMonths(3).ToString("yyyy-MM-dd HH: mm:ss"),
                        Note = "this ralvario-pos order",
                        ExpectedPaymentDate = "",
                        PlannedPaymentDate = order.OrderDate.ToString("yyyy-MM-dd HH:mm:ss"),
                        Amount = order.Amount,
                        PaidAmount = order.PaidAmount,
                        SerciveFee = order.ServiceChargeRate,
                        Tips = order.Tips,
                        Gst = order.GST,
                        ServiceCharge = order.ServiceCharge,
                        DollarDiscount = order.DollarDiscount,
                        OtherCharge = order.OtherCharge,
                        PriceIncloudsGst = order.PriceIncludesGST,
                        VoucherAmount = order.VoucherAmount,
                        RedeemPoints = order.RedeemPoints,
                        TotalRedeemPoints = order.TotalRedeemPoints,
                        PackageCharge = order.PackageCharge,
                        SpecialCharge = order.SpecialCharge,
                        Surcharge = order.Surcharge,
                        OperateBy = "ziipos-001"
                    };
                    var itemCodes = order.OrderItems.Select(item => item.ItemCode);
                    var idItems = MenuItemRepository.ListByItemCodesWithNoCategory(itemCodes);
                    var items = new List<MenuItem>();
                    // items keeps the order of the order lines, not the order of the repository
                    // result. A code with no menu item adds a null entry, which the AllowDiscount
                    // filter below skips.
                    foreach (var code in itemCodes)
                    {
                        items.Add(idItems.Where(mi => code.Equals(mi.ItemCode)).FirstOrDefault());
                    }
                    var notTaximals = order.GST - GSTCalculator.calcGST(order.ServiceCharge + order.OtherCharge + order.PackageCharge + order.DeliveryFee - order.DollarDiscount - order.VoucherAmount - order.RedeemPoints, order.CurrentGSTRate, order.PriceIncludesGST);
                    // The line chosen here takes the rounding remainder of the discount. For a
                    // dollar discount it is the last item in line order, which may be null. For
                    // other kinds it is the last item that allows discount, or the last item when
                    // none does.
                    MenuItem lastTaxMenuItem = new MenuItem();
                    if (DiscountKindEnum.DollarDiscount == order.DiscountKind)
                    {
                        notTaximals -= order.DollarDiscount * order.CurrentGSTRate / 100;
                        lastTaxMenuItem = items.LastOrDefault();
                    }
                    else
                    {
                        var newItems = items.Where(im => im != null && im.AllowDiscount);
                        lastTaxMenuItem = newItems.Any() ? newItems.LastOrDefault() : items.LastOrDefault();
                    }
                    // The item that absorbs the rounding remainder of the discount is the last
                    // order line whose code matches lastTaxMenuItem. If items has no match for a
                    // code, lastTaxMenuItem may be null and then no order line matches.
                    var lastTaxOrderItem = order.OrderItems.Where(im => im.ItemCode.Equals(lastTaxMenuItem?.ItemCode)).LastOrDefault();
                    // total is the gross amount before order-level reductions and is the
                    // denominator for spreading them over lines. Example: Amount 90 and
                    // DollarDiscount 10, with the other terms 0, give total 100.
                    var total = order.Amount + order.DollarDiscount + order.RedeemPoints + order.VoucherDiscount + order.VoucherAmount + order.DropFraction;
                    var itemTotalDiscount = 0M;
                    var isNotfit = false;
                    var discountItems = new Dictionary<string, decimal>();
                    // The XERO_CONFIG lookup decides whether account codes below get the "ZM-"
                    // prefix. It runs once per order.
                    var sysParameter = SysParameterService.ListByParamType(SysParamTypeEnum.XERO_CONFIG);
                    foreach (var item in order.OrderItems)
                    {
                        // A line whose menu item is gone is skipped and the order is marked not
                        // fit. The other lines are still built, but the order is not sent.
                        var itemMake = MenuItemRepository.GetById(item.ItemCode);
                        if (itemMake == null)
                        {
                            isNotfit = true;
                            var pushProcess = PushProcessRepository.GetById(order.OrderNo);
                            pushProcess.Msg = "The menu item no longer exists.";
                            PushProcessRepository.UpdateById(pushProcess, pushProcess.OrderNo);
                            continue;
                        }
                        var catid = MenuCategoryRepository.GetById(item.CategoryCode);
                        // An item with an account code but no account id marks the order not fit.
                        // Its line is still built, but the order waits until the account stage has
                        // stored the id.
                        if (!string.IsNullOrEmpty(itemMake.XeroAccountCode) && string.IsNullOrEmpty(itemMake.XeroAccountId))
                        {
                            isNotfit = true;
                            var pushProcess = PushProcessRepository.GetById(order.OrderNo);
                            pushProcess.Msg = "The account code has not been successfully pushed yet.";
                            PushProcessRepository.UpdateById(pushProcess, pushProcess.OrderNo);
                        }
                        // discountItems remembers each item's tax rate, so that an earlier line's
                        // tax can be recomputed when the remainder logic below changes its
                        // discount.
                        discountItems[item.ItemCode] = itemMake.TaxRate;
                        InvoiceItemDTO invoiceItemDTO = new InvoiceItemDTO()
                        {
                            ItemCode = item.ItemCode,
                            Description = GetDescription(itemMake),
                            Quantity = item.Qty,
                            UnitAmount = item.Price,
                            Category = catid.Category,
                            CategoryCode = catid.Code,
                        };

                        // Item and category account codes are sent as they are when XERO_CONFIG
                        // parameters exist and with a "ZM-" prefix otherwise. An empty code falls
                        // back to "200".
                        if (sysParameter != null && sysParameter.Any())
                        {
                            invoiceItemDTO.ThirdAccountCode = string.IsNullOrEmpty(itemMake.XeroAccountCode) ? "200" : $"{itemMake.XeroAccountCode}";
                            invoiceItemDTO.CategoryAccountCode = string.IsNullOrEmpty(catid.XeroAccountCode) ? "200" : $"{catid.XeroAccountCode}";
                        }
                        else
                        {
                            invoiceItemDTO.ThirdAccountCode = string.IsNullOrEmpty(itemMake.XeroAccountCode) ? "200" : $"ZM-{itemMake.XeroAccountCode}";
                            invoiceItemDTO.CategoryAccountCode = string.IsNullOrEmpty(catid.XeroAccountCode) ? "200" : $"ZM-{catid.XeroAccountCode}";
                        }
                        var taxAmount = 0M;
                        // For percentage-type discounts, rate is the share of order-level
                        // reductions in total, rounded to two places, plus the line's own Discount
                        // percent. Example: reductions 10, total 100 and item Discount 5 give rate
                        // 0.10 + 0.05 = 0.15, so a 20 × 2 line gets DiscountAmount 6.00. Lines
                        // whose item does not allow discount get no DiscountAmount. For discount
                        // kinds not handled here or in the DollarDiscount branch, the tax stays 0.
                        if (DiscountKindEnum.AllDiscount == order.DiscountKind || DiscountKindEnum.ItemDiscount == order.DiscountKind || DiscountKindEnum.MemberDiscount == order.DiscountKind)
                        {
                            decimal thisTotal = item.Price * item.Qty;
                            if (itemMake.AllowDiscount)
                            {
                                decimal rate = 0;
                                var residual = order.DollarDiscount + order.RedeemPoints + order.VoucherAmount + order.DropFraction;
                                if (!decimal.Zero.Equals(residual))
                                {
                                    rate = Math.Round((residual / total), 2) + item.Discount / 100;
                                }
                                else
                                {
                                    rate = item.Discount / 100;
                                }

                                // The remainder line gets lastDiscount, which is all order-level
                                // reductions minus the discount already given to earlier lines. If
                                // it is negative, this line gets 0 and the excess is taken back
                                // from the last earlier line whose discount exceeds it. If it is
                                // below this line's gross, this line takes all of it. Otherwise
                                // this line takes its own rate discount and the rest goes onto the
                                // last earlier line whose net still exceeds it. Example:
                                // reductions 10 with 7 already given leave 3, so a 40 line gets 3.
                                var equal = item.Equals(lastTaxOrderItem);
                                if (equal)
                                {
                                    var lastDiscount = order.DollarDiscount + order.RedeemPoints + order.VoucherDiscount + order.VoucherAmount + order.DropFraction - itemTotalDiscount;
                                    var subItem = new InvoiceItemDTO();
                                    if (lastDiscount < 0)
                                    {
                                        invoiceItemDTO.DiscountAmount = 0M;
                                        subItem = subItems.Where(sub => (!decimal.Zero.Equals(sub.DiscountAmount) && sub.DiscountAmount > -(lastDiscount))).LastOrDefault();
                                        if (subItem != null)
                                        {
                                            subItem.DiscountAmount += lastDiscount;
                                            if (discountItems.TryGetValue(subItem.ItemCode, out var taxRate))
                                            {
                                                subItem.TaxAmount = Math.Round(GSTCalculator.calcGST(subItem.UnitAmount * subItem.Quantity - subItem.DiscountAmount, taxRate, order.PriceIncludesGST));
                                            }
                                        }
                                    }
                                    else if (thisTotal > lastDiscount)
                                    {
                                        invoiceItemDTO.DiscountAmount = lastDiscount;
                                    }
                                    else
                                    {
                                        invoiceItemDTO.DiscountAmount = Math.Round((item.Price * item.Qty * rate), 2);
                                        lastDiscount -= invoiceItemDTO.DiscountAmount;
                                        subItem = subItems.Where(sub => (!decimal.Zero.Equals(sub.DiscountAmount) && sub.UnitAmount * sub.Quantity - sub.DiscountAmount > lastDiscount)).LastOrDefault();
                                        if (subItem != null)
                                        {
                                            subItem.DiscountAmount += lastDiscount;
                                            if (discountItems.TryGetValue(subItem.ItemCode, out var taxRate))
                                            {
                                                subItem.TaxAmount = Math.Round(GSTCalculator.calcGST(subItem.UnitAmount * subItem.Quantity - subItem.DiscountAmount, taxRate, order.PriceIncludesGST));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    invoiceItemDTO.DiscountAmount = Math.Round((item.Price * item.Qty * rate), 2);
                                }
                                itemTotalDiscount += invoiceItemDTO.DiscountAmount;
                            }
                            // Tax is computed on the line's net after discount, and only when the
                            // item's tax rate is not zero.
                            if (!decimal.Zero.Equals(itemMake.TaxRate))
                            {
                                taxAmount = GSTCalculator.calcGST(invoiceItemDTO.UnitAmount * invoiceItemDTO.Quantity - invoiceItemDTO.DiscountAmount, itemMake.TaxRate, order.PriceIncludesGST);
                            }
                        }
                        else if (DiscountKindEnum.DollarDiscount == order.DiscountKind)
                        {
                            // For a dollar discount, subDollar is DollarDiscount / total rounded
                            // to four places. Example: 10 / 100 = 0.1, so a 20 × 2 line gets
                            // discount 4.00 and its tax is computed on 18 × 2 = 36. The remainder
                            // line takes all reductions minus the discount given so far. Its tax
                            // still uses subUnitPrice, so that remainder does not change its tax.
                            var subDollar = Math.Round(order.DollarDiscount / total, 4);
                            var subUnitPrice = item.Price * (1 - subDollar);
                            var equal = item.Equals(lastTaxOrderItem);
                            if (equal)
                            {
                                invoiceItemDTO.DiscountAmount = order.DollarDiscount + order.RedeemPoints + order.VoucherDiscount + order.VoucherAmount + order.DropFraction - itemTotalDiscount;
                            }
                            else
                            {
                                invoiceItemDTO.DiscountAmount = Math.Round(item.Price * item.Qty * subDollar, 2);
                            }
                            itemTotalDiscount += invoiceItemDTO.DiscountAmount;
                            taxAmount = GSTCalculator.calcGST(subUnitPrice * item.Qty, itemMake.TaxRate, order.PriceIncludesGST);
                        }
                        // Line tax is rounded to two places here. PlugItems may still overwrite it
                        // so that the invoice tax adds up to order.GST.
                        invoiceItemDTO.TaxAmount = Math.Round(taxAmount, 2);
                        subItems.Add(invoiceItemDTO);
                    }

                    // plug item
                    if (!subItems.Any())
                    {
                        // No line was built, because every item was missing. The order gets a
                        // message and is not sent, since subItems is empty.
                        var pushProcess = PushProcessRepository.GetById(order.OrderNo);
                        pushProcess.Msg = "Abnormal quantity of items.";
                        PushProcessRepository.UpdateById(pushProcess, pushProcess.OrderNo);
                    }

                    // Only orders whose lines all resolved reach this point. PlugItems adds the
                    // charge lines and makes the tax add up to the order's GST.
                    if (!isNotfit && subItems.Any())
                    {
                        subItems = PlugItems(subItems, order);
                        ///export
                        var recvAccts = RecvAcctRepository.ListByParentId(order.OrderNo).ToList();
                        // An order with no receipt rows, or whose rows sum to zero, is sent
                        // without Pays.
                        if (recvAccts.Any())
                        {
                            if (!decimal.Zero.Equals(recvAccts.Sum(recv => recv.PaidAmount)))
                            {
                                // If any receipt is "ON ACCOUNT" (case-insensitive), payments come
                                // from AccountPayRecvService instead, grouped by PayBy with summed
                                // amounts. An empty result sends the invoice without Pays.
                                if (recvAccts.Any(recvAcct => string.Equals("ON ACCOUNT", recvAcct.PayBy, StringComparison.CurrentCultureIgnoreCase)))
                                {
                                    var payRecvList = AccountPayRecvService.GetPayRecvListByOrderNo(order.OrderNo);
                                    if (payRecvList.Any())
                                    {
                                        var groupResult = payRecvList.GroupBy(payRecv => payRecv.PayBy)
                                                .Select(group => new
                                                {
                                                    PayBy = group.Key,
                                                    PaidAmount = group.Sum(item => item.PaidAmount)
                                                });
                                        foreach (var item in groupResult)
                                        {
                                            var mainpay = CreateInvoiceMainPay(item.PayBy, item.PaidAmount);
                                            if (mainpay == null)
                                            {
                                                isNotfit = true;
                                                break;
                                            }
                                            else
                                            {
                                                payDTOs.Add(mainpay);
                                            }
                                        }
                                        // Any payment type without a usable account id holds back
                                        // the whole order. The continue skips adding it to the
                                        // batch.
                                        if (!payDTOs.Any() || isNotfit)
                                        {
                                            var pushProcess = PushProcessRepository.GetById(order.OrderNo);
                                            pushProcess.Msg = "The payment method has not been successfully pushed yet.";
                                            PushProcessRepository.UpdateById(pushProcess, pushProcess.OrderNo);
                                            continue;
                                        }
                                        else
                                        {
                                            export.Pays = payDTOs;
                                        }
                                    }
                                }
                                else
                                {
                                    ///not on account
                                    var exportRecvs = recvAccts.Where(recv => !"CASH".Equals(recv.PayBy)
                                    && !"ROUNDING".Equals(recv.PayBy)).ToList();
                                    // Rows other than CASH and ROUNDING pass through as they are.
                                    // CASH rows are merged into one Sale row holding the
                                    // non-refund cash total, added only when that total is
                                    // positive.
                                    var cash = recvAccts.Where(recv => (!RecvAcctPaymentFlagEnum.Refund.Equals(recv.PaymentFlag))
                                        && "CASH".Equals(recv.PayBy)).Sum(acct => acct.PaidAmount);
                                    if (cash > decimal.Zero)
                                    {
                                        exportRecvs.Add(new RecvAcct() { PaymentFlag = RecvAcctPaymentFlagEnum.Sale, PaidAmount = cash, PayBy = "CASH" });
                                    }
                                    // ROUNDING rows are summed. A negative total is taken from the
                                    // last row whose amount exceeds its absolute value; otherwise
                                    // it is added to the last row. Example: VISA 30, CASH 20.05
                                    // and ROUNDING -0.05 leave CASH at 20.00.
                                    var rounding = recvAccts.Where(recv => "ROUNDING".Equals(recv.PayBy))
                                        .Sum(acct => acct.PaidAmount);
                                    if (rounding < 0)
                                    {
                                        var round = exportRecvs.Where(recv => recv.PaidAmount > Math.Abs(rounding)).LastOrDefault();
                                        if (round != null)
                                        {
                                            round.PaidAmount += rounding;
                                        }
                                    }
                                    else
                                    {
                                        var useCon = exportRecvs.LastOrDefault();
                                        if (useCon != null)
                                        {
                                            useCon.PaidAmount += rounding;
                                        }
                                    }
                                    // Rows with zero or negative amounts, such as refunds, are
                                    // dropped before payments are built.
                                    exportRecvs = exportRecvs.Where(recv => recv.PaidAmount > 0).ToList();
                                    foreach (var item in exportRecvs)
                                    {
                                        var mainpay = CreateInvoiceMainPay(item.PayBy, item.PaidAmount);
                                        if (mainpay == null)
                                        {
                                            isNotfit = true;
                                            break;
                                        }
                                        else
                                        {
                                            payDTOs.Add(mainpay);
                                        }
                                    }
                                    if (!payDTOs.Any() || isNotfit)
                                    {
                                        var pushProcess = PushProcessRepository.GetById(order.OrderNo);
                                        pushProcess.Msg = "The payment method has not been successfully pushed yet.";
                                        PushProcessRepository.UpdateById(pushProcess, pushProcess.OrderNo);
                                        continue;
                                    }
                                    else
                                    {
                                        export.Pays = payDTOs;
                                    }
                                }
                            }
                        }
                        export.SubItems = subItems;
                        exports.Add(export);
                        xeroOrders.Add(order);
                    }
                }
                // When no invoice is left to send, the unit of work is still completed so that the
                // Msg updates written above are kept, and true is returned.
                if (!exports.Any())
                {
                    unitOfWork.Complete();
                    return true;
                }
                // On success, each returned invoice is matched to its PushProcess row by OriBuzId.
                // The row gets XeroInvoiceFlag, the remote record id and the push time, and then
                // DataUnity runs for all sent orders. The unit of work is completed whether the
                // call succeeds or not.
                var resp = new RalvarioNumbatRequestService().PushInvoices(MerchantId, BranchId, exports);
                if (resp.isSuccess() && resp.Data != null)
                {
                    var pushOrders = xeroOrders.Select(vc => vc.OrderNo).ToList();
                    var orderProcess = PushProcessRepository.ListByIds(pushOrders).ToList();
                    foreach (var item in resp.Data)
                    {
                        var orderP = orderProcess.FirstOrDefault(p => p.OrderNo.Equals(item.OriBuzId));
                        orderP.XeroInvoiceFlag = true;
                        orderP.XInvoiceRecordId = item.Id;
                        orderP.XiPushDate = DateUtils.NowTime;
                        PushProcessService.UpdateById(orderP, orderP.OrderNo);
                    }
                    PushProcessService.DataUnity(pushOrders);
                }
                unitOfWork.Complete();
                return resp.isSuccess();
            }
        }

        /// <summary>
        /// Builds one payment entry for an invoice. ONLINE, DEPOSIT and GIFTCARD are matched
        /// case-insensitively and take their account id from payTypeMap, looked up with payBy as
        /// given. Other types take XeroAccountId from the payment method found by name. Returns
        /// null when no id is found, and the callers treat that as a payment type not yet pushed.
        /// </summary>
        private InvoiceMainPayDTO CreateInvoiceMainPay(String payBy, decimal paidAmount)
        {
            var payDTO = new InvoiceMainPayDTO();
            payDTO.BuzPayName = "";
            payDTO.BuzPayType = "";
            payDTO.PushType = 1;
            payDTO.NormalPay = 0;
            payDTO.Amount = paidAmount;

            string thirdAccountId = string.Empty;
            if (string.Equals("ONLINE", payBy, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals("DEPOSIT", payBy, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals("GIFTCARD", payBy, StringComparison.CurrentCultureIgnoreCase))
            {
                if (payTypeMap.TryGetValue(payBy, out var thirdId))
                {
                    thirdAccountId = thirdId;
                }
            }
            else
            {
                var paymentMethod = PaymentMethodRepository.GetByName(payBy);
                if (paymentMethod == null || paymentMethod.XeroAccountId == null)
                {
                    return null;
                }
                thirdAccountId = paymentMethod.XeroAccountId;
            }
            if (string.IsNullOrEmpty(thirdAccountId))
            {
                return null;
            }
            payDTO.ThirdPaymentId = thirdAccountId;
            return payDTO;
        }

        /// <summary>
        /// Returns the first of Description1 to Description4 that is not blank, or "DESC" when all
        /// four are blank.
        /// </summary>
        private String GetDescription(MenuItem menuItem)
        {
            String description = "DESC";
            if (!string.IsNullOrWhiteSpace(menuItem.Description1))
            {
                description = menuItem.Description1;
            }
            else if (!string.IsNullOrWhiteSpace(menuItem.Description2))
            {
                description = menuItem.Description2;
            }
            else if (!string.IsNullOrWhiteSpace(menuItem.Description3))
            {
                description = menuItem.Description3;
            }
            else if (!string.IsNullOrWhiteSpace(menuItem.Description4))
            {
                description = menuItem.Description4;
            }
            return description;
        }

        /*获取订单填充金额*/
        private List<InvoiceItemDTO> PlugItems(List<InvoiceItemDTO> subItems, OrderHead order)
        {
            // Appends a line for each nonzero order charge, all on account code "200". Service,
            // other, package and delivery charges get tax at the order's GST rate when the order's
            // GST is not zero. Tips, surcharge and special charge get no tax. After that, line tax
            // is adjusted to add up to order.GST and a PayAgain line may be added.
            if (!decimal.Zero.Equals(order.ServiceCharge))
            {
                var serviceItem = new InvoiceItemDTO()
                {
                    ItemCode = $"SVC-{order.OrderNo}",
                    Description = "Service Charge",
                    Quantity = 1,
                    UnitAmount = order.ServiceCharge,
                    ThirdAccountCode = "200",
                };
                if (!decimal.Zero.Equals(order.GST))
                {
                    serviceItem.TaxAmount = Math.Round(GSTCalculator.calcGST(order.ServiceCharge, order.CurrentGSTRate, order.PriceIncludesGST), 2);
                }
                subItems.Add(serviceItem);
            }

            if (!decimal.Zero.Equals(order.OtherCharge))
            {
                var otherChargeItem = new InvoiceItemDTO()
                {
                    ItemCode = $"OC-{order.OrderNo}",
                    Description = "OtherCharge",
                    Quantity = 1,
                    UnitAmount = order.OtherCharge,
                    ThirdAccountCode = "200",
                };
                if (!decimal.Zero.Equals(order.GST))
                {
                    otherChargeItem.TaxAmount = Math.Round(GSTCalculator.calcGST(order.OtherCharge, order.CurrentGSTRate, order.PriceIncludesGST), 2);
                }
                subItems.Add(otherChargeItem);
            }

            if (!decimal.Zero.Equals(order.PackageCharge))
            {
                var packageItem = new InvoiceItemDTO()
                {
                    ItemCode = $"PKC-{order.OrderNo}",
                    Description = "Package Charge",
                    Quantity = 1,
                    UnitAmount = order.PackageCharge,
                    ThirdAccountCode = "200",
                };
                if (!decimal.Zero.Equals(order.GST))
                {
                    packageItem.TaxAmount = Math.Round(GSTCalculator.calcGST(order.PackageCharge, order.CurrentGSTRate, order.PriceIncludesGST), 2);
                }
                subItems.Add(packageItem);
            }
            if (!decimal.Zero.Equals(order.DeliveryFee))
            {
                var deliveryItem = new InvoiceItemDTO()
                {
                    ItemCode = $"DEF-{order.OrderNo}",
                    Description = "Delivery Fee",
                    Quantity = 1,
                    UnitAmount = order.DeliveryFee,
                    ThirdAccountCode = "200",
                };
                if (!decimal.Zero.Equals(order.GST))
                {
                    deliveryItem.TaxAmount = Math.Round(GSTCalculator.calcGST(order.DeliveryFee, order.CurrentGSTRate, order.PriceIncludesGST), 2);
                }
                subItems.Add(deliveryItem);
            }

            if (!decimal.Zero.Equals(order.Tips))
            {
                var tipItem = new InvoiceItemDTO()
                {
                    ItemCode = $"TIPS-{order.OrderNo}",
                    Description = "Tips",
                    Quantity = 1,
                    UnitAmount = order.Tips,
                    ThirdAccountCode = "200",
                };
                subItems.Add(tipItem);
            }
            if (!decimal.Zero.Equals(order.Surcharge))
            {
                var surchargeItem = new InvoiceItemDTO()
                {
                    ItemCode = $"SURC-{order.Surcharge}",
                    Description = "Surcharge",
                    Quantity = 1,
                    UnitAmount = order.Surcharge,
                    ThirdAccountCode = "200",
                };


                subItems.Add(surchargeItem);
            }
            if (!decimal.Zero.Equals(order.SpecialCharge))
            {
                var specialChargeItem = new InvoiceItemDTO()
                {
                    ItemCode = $"SPEC-{order.SpecialCharge}",
                    Description = "Special Charge",
                    Quantity = 1,
                    UnitAmount = order.SpecialCharge,
                    ThirdAccountCode = "200",
                };
                subItems.Add(specialChargeItem);
            }

            // The last line with nonzero tax gets order.GST minus the tax of the lines before it.
            // If the running sum goes over order.GST, the current line's tax is reduced to the
            // amount that would meet GST exactly, halved and rounded. Example: GST 10, 8 so far
            // and a line tax of 6 give 14; then 6 + (10 - 14) = 2, and the line's tax becomes
            // Round(1) = 1.
            var currentSumTaxs = 0M;
            var lastItem = subItems.Where(sub => !decimal.Zero.Equals(sub.TaxAmount)).LastOrDefault();
            foreach (var item in subItems)
            {
                if (item.Equals(lastItem))
                {
                    item.TaxAmount = order.GST - currentSumTaxs;
                }
                currentSumTaxs += item.TaxAmount;
                // 处理最少没法税到的问题
                if (currentSumTaxs > order.GST)
                {
                    var sumTax = item.TaxAmount + (order.GST - currentSumTaxs);
                    currentSumTaxs -= item.TaxAmount;
                    item.TaxAmount = Math.Round(sumTax / 2);
                    currentSumTaxs += item.TaxAmount;
                }
            }
            // recvSum adds Change rows, ROUNDING rows and every positive row. When it is more than
            // FullTotalAmount, a PayAgain line for the difference is added. Example:
            // FullTotalAmount 50 with two positive rows of 50 gives a PayAgain line of 50.
            var recvAccts = RecvAcctRepository.ListByParentId(order.OrderNo).ToList();
            if (recvAccts.Any())
            {
                var recvSum = recvAccts.Where(recv => RecvAcctPaymentFlagEnum.Change.Equals(recv.PaymentFlag) || "ROUNDING".Equals(recv.PayBy) || recv.PaidAmount > decimal.Zero).Sum(x => x.PaidAmount);
                if (recvSum > order.FullTotalAmount)
                {
                    InvoiceItemDTO payAgainItemDTO = new InvoiceItemDTO()
                    {
                        ItemCode = "PayAgain",
                        Description = "Refund & Pay again",
                        Quantity = 1,
                        UnitAmount = recvSum - order.FullTotalAmount,
                        ThirdAccountCode = "200",
                    };
                    subItems.Add(payAgainItemDTO);
                }
            }
            return subItems;
        }

        /// <summary>
        /// Pushes the orders' customers first, then sorts the orders into two groups. Those that
        /// still have a refund row whose IDNo is not listed in PushedRecvAcctIDNos can be pushed.
        /// Those with no such row get XeroCreditNoteFlag right away.
        /// </summary>
        private void PushCreditNote(List<OrderHead> orders)
        {
            PushCustomerLists(orders);
            var canPushOrders = new List<OrderHead>();
            foreach (var order in orders)
            {
                var recvAccts = RecvAcctRepository.ListByParentId(order.OrderNo).ToList();
                if (recvAccts.Any())
                {
                    var refundRecvs = recvAccts.Where(recv => RecvAcctPaymentFlagEnum.Refund.Equals(recv.PaymentFlag));
                    bool isAll = true;
                    foreach (var ra in refundRecvs)
                    {
                        // A refund row whose order has no PushProcess row is skipped. If every row
                        // is skipped this way, isAll stays true and the order is marked done.
                        var processRecv = this.PushProcessService.GetById(order.OrderNo);
                        if (processRecv == null)
                        {
                            continue;
                        }
                        // PushedRecvAcctIDNos is a comma-separated list of refund row ids.
                        // Each listed id is compared whole.
                        if (processRecv.PushedRecvAcctIDNos != null && processRecv.PushedRecvAcctIDNos.Split(',').Select(s => s.Trim()).Contains(ra.IDNo.ToString()))
                        {
                            continue;
                        }
                        isAll = false;
                        canPushOrders.Add(order);
                    }
                    if (isAll)
                    {
                        var orderNos = new List<string>() { order.OrderNo };
                        PushProcessService.UpdatePushProcess(orderNos, Domain.Enums.UpFieldEnum.XeroCreditNoteFlag);
                    }
                }
            }
            // Builds one credit note per refund row not yet listed, using the row's absolute
            // amount and account date, with the "CUSTOMER" placeholder when there is no customer
            // name. Built-in types take the account id from payTypeMap and their code from
            // GetAccountCodeByPay. Other types use the payment method's code with a "ZP-" prefix
            // and its stored id. When the lookup fails, both payment fields stay unset.
            using (var unitOfWork = new UnitOfWork())
            {
                List<CreditNoteDTO> creditNoteDTOs = new List<CreditNoteDTO>();
                foreach (var item in canPushOrders)
                {
                    var recvAccts = RecvAcctRepository.ListByParentId(item.OrderNo).ToList();
                    if (recvAccts.Any())
                    {
                        var refundRecvs = recvAccts.Where(recv => RecvAcctPaymentFlagEnum.Refund.Equals(recv.PaymentFlag));

                        foreach (var ra in refundRecvs)
                        {
                            var processRecv = this.PushProcessService.GetById(item.OrderNo);
                            if (processRecv == null)
                            {
                                continue;
                            }
                            if (processRecv.PushedRecvAcctIDNos != null && processRecv.PushedRecvAcctIDNos.Split(',').Select(s => s.Trim()).Contains(ra.IDNo.ToString()))
                            {
                                continue;
                            }
                            CreditNoteDTO creditNoteDTO = new CreditNoteDTO();
                            creditNoteDTO.ReferenceSn = item.OrderNo;
                            creditNoteDTO.BuzDate = ra.AccountDate.ToString("yyyy-MM-dd");
                            creditNoteDTO.CustomerCode = string.IsNullOrEmpty(item.CustomerName) ? "CUSTOMER" : item.CustomerName;
                            creditNoteDTO.Amount = Math.Abs(ra.PaidAmount);
                            creditNoteDTO.OperateBy = "system";
                            if (string.Equals("ONLINE", ra.PayBy, StringComparison.CurrentCultureIgnoreCase) || string.Equals("DEPOSIT", ra.PayBy, StringComparison.CurrentCultureIgnoreCase) || string.Equals("GIFTCARD", ra.PayBy, StringComparison.CurrentCultureIgnoreCase))
                            {
                                if (payTypeMap.TryGetValue(ra.PayBy, out string paymentId))
                                {
                                    creditNoteDTO.PaymentAccountCode = GetAccountCodeByPay(ra.PayBy);
                                    creditNoteDTO.PaymentAccountId = paymentId;
                                }
                            }
                            else
                            {
                                var paymentMethod = PaymentMethodRepository.GetByName(ra.PayBy);
                                if (paymentMethod != null)
                                {
                                    creditNoteDTO.PaymentAccountCode = $"ZP-{paymentMethod.XeroAccountCode}";
                                    creditNoteDTO.PaymentAccountId = paymentMethod.XeroAccountId;
                                }
                            }
                            creditNoteDTOs.Add(creditNoteDTO);
                            // The row id is added to the list with ", " as separator. The trimming
                            // split used above still reads each id whole. Example: "" and then 12
                            // give "12"; adding 15 then gives "12, 15".
                            processRecv.PushedRecvAcctIDNos = string.IsNullOrEmpty(processRecv.PushedRecvAcctIDNos)
                                                ? ra.IDNo.ToString()
                                                : processRecv.PushedRecvAcctIDNos + ", " + ra.IDNo.ToString();
                            this.PushProcessService.UpdateById(processRecv, processRecv.OrderNo);
                        }
                    }

                }
                if (creditNoteDTOs.Any())
                {
                    // All credit notes go in one request. Only on success do the pushable orders
                    // get XeroCreditNoteFlag and the unit of work is completed, including the
                    // PushedRecvAcctIDNos updates above.
                    var creditResp = new RalvarioNumbatRequestService().PushCreditNotes(MerchantId, BranchId, creditNoteDTOs);
                    if (creditResp.isSuccess())
                    {
                        var dirs = canPushOrders.Select(vc => vc.OrderNo).ToList();
                        PushProcessService.UpdatePushProcess(dirs, Domain.Enums.UpFieldEnum.XeroCreditNoteFlag);
                        unitOfWork.Complete();
                    }
                }

            }
        }

        /// <summary>
        /// Maps a built-in payment name, compared case-insensitively, to the account code
        /// PlugPayType gave it. "GIFTCARD" maps to "GFCARD". Any other name gives an empty string.
        /// </summary>
        private string GetAccountCodeByPay(String payBy)
        {
            string accountCode = string.Empty;
            if (string.Equals("ONLINE", payBy, StringComparison.CurrentCultureIgnoreCase))
            {
                accountCode = "ONLINE";
            }
            if (string.Equals("DEPOSIT", payBy, StringComparison.CurrentCultureIgnoreCase))
            {
                accountCode = "DEPOSIT";
            }
            if (string.Equals("GIFTCARD", payBy, StringComparison.CurrentCultureIgnoreCase))
            {
                accountCode = "GFCARD";
            }
            return accountCode;
        }
    }
}
