/*
 * Wraps the member, online-order, order, receivable, menu, settlement, profile and EFT services
 * behind one admin facade, scoped to the merchant and branch in the request context. Member
 * lookups call the member service, throw MessageException when the call fails or finds nothing,
 * and reshape the response into DTOs: balances are divided by 100, timestamps become DateTime
 * values and non-empty guest fields override member fields. SendOrderEmail turns a credit order
 * into an invoice email. It assigns an invoice number if the order has none, lists payments,
 * builds menu lines through SetInvoiceMenuItems and GetSubLevel, and attaches the EFT receipts
 * from GetEFTPosReceipt. Update-style calls return the service's success flag and message as a
 * BooleanResult instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Crm.Service;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Dommain.OnlineOrder;

namespace Ralvario.Quokka.Admin.Facade
{
    /// <summary>
    /// Keeps no state beyond the injected services. Each call reads the merchant id, and where used
    /// the branch id, from the request context at the time of the call, so results depend on the
    /// current request.
    /// </summary>
    public class MemberFacade
    {
        #region Service
        /// <summary>
        /// Every service is supplied by Ninject property injection, so an instance built with new
        /// rather than by the kernel has all of these properties null.
        /// </summary>
        [Ninject.Inject]
        public IMemberService MemberService { get; set; }

        [Ninject.Inject]
        public IOnlineOrderService OnlineOrderService { get; set; }

        [Ninject.Inject]
        public IOrderService OrderService { get; set; }

        [Ninject.Inject]
        public IRecvAcctService RecvAcctService { get; set; }

        [Ninject.Inject]
        public IMenuItemService MenuItemService { get; set; }

        [Ninject.Inject]
        public ISettlementService SettlementService { get; set; }

        [Ninject.Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }

        [Ninject.Inject]
        public IProfileService ProfileService { get; set; }

        [Ninject.Inject]
        public IEftTransactionActiveService EftTransactionActiveService { get; set; }

        #endregion Service

        #region Method

        /// <summary>
        /// Finds one member in the current branch by a search key and a type. It builds a full
        /// MemberInformationDTO with balances, redeem and exchange rules, coupons with their
        /// scopes, delivery addresses and guest details.
        /// </summary>
        public MemberInformationDTO SearchMember(string searchKey, string type)
        {
            MemberSearchQuery query = new MemberSearchQuery();
            query.branchId = RequestContext.BranchId;
            query.searchKey = searchKey;
            query.type = type;
            RespMessage<MemberInformationResp> response = MemberService.SearchMember(Ralvario.Infrastructure.Common.Entities.RequestContext.MerchantId, query);
            // A failed call throws with the service's own message appended. A successful call with
            // no data is treated separately below as "not found".
            if (!response.isSuccess())
            {
                throw new MessageException(string.Format("SearchMember error ：{0}", response.Message));
            }

            if(response.Data == null)
            {
                throw new MessageException(QuokkaMessage.GetMessage(QuokkaMessageType.CM0027));
            }

            // The generic mapper copies matching properties only. Fields whose units or types
            // differ from the response are set by hand right after.
            MemberInformationDTO memberInfo = Ralvario.Infrastructure.Common.Utilities.EntityUtils.Mapper<MemberInformationResp, MemberInformationDTO>(response.Data);
            // Balance is divided by 100 as a decimal, so a Balance of 1250 becomes 12.50 rather
            // than being cut to an integer.
            memberInfo.CardBlance = decimal.Parse(response.Data.Balance.ToString()) / 100;
            memberInfo.PointBlance = response.Data.Points;
            if (response.Data.GuestsInfo != null)
            {
                memberInfo.EnableAccountSales = response.Data.GuestsInfo.EnableAccountSales;
            }
            // A missing timestamp leaves Birthday null. A non-empty guest birthday further down
            // replaces this value.
            memberInfo.Birthday = response.Data.Birthday.HasValue ? DateUtils.ConvertLongToDateTime(response.Data.Birthday.GetValueOrDefault()) : null;

            RedeemRuleDTO redeemRule = Ralvario.Infrastructure.Common.Utilities.EntityUtils.Mapper<RedeemRuleResp, RedeemRuleDTO>(response.Data.RedeemRule);
            IList<ExchangeRuleDTO> exchangeRules = Ralvario.Infrastructure.Common.Utilities.EntityUtils.MapperList<ExchangeRuleResp, ExchangeRuleDTO>(response.Data.ExchangeRules);
            IList<MemberCouponDTO> couponList = Ralvario.Infrastructure.Common.Utilities.EntityUtils.MapperList<MemberCouponResp, MemberCouponDTO>(response.Data.CouponList);
            // Each mapped coupon is matched back to its source response by CouponId to fill the
            // times and scope lists the mapper does not carry. If several responses share an id,
            // the last match wins.
            if(couponList != null)
            {
                foreach(MemberCouponDTO dto in couponList)
                {
                    foreach(MemberCouponResp resp in response.Data.CouponList)
                    {
                        if (dto.CouponId.Equals(resp.CouponId))
                        {

                            // Missing availability times fall back to DateUtils.LocalTime instead
                            // of staying null, so both times always have a value.
                            dto.AvailStartTime = resp.AvailStartTime.HasValue ? DateUtils.ConvertLongToDateTime(resp.AvailStartTime.GetValueOrDefault()) : DateUtils.LocalTime;
                            dto.AvailEndTime = resp.AvailEndTime.HasValue ? DateUtils.ConvertLongToDateTime(resp.AvailEndTime.GetValueOrDefault()) : DateUtils.LocalTime;

                            IList<ScopeTargetDTO> targetDTOs = Ralvario.Infrastructure.Common.Utilities.EntityUtils.MapperList<ScopeTargetResp, ScopeTargetDTO>(resp.TargetList);
                            IList<ScopeTimeDTO> timeDTOs = Ralvario.Infrastructure.Common.Utilities.EntityUtils.MapperList<ScopeTimeResp, ScopeTimeDTO>(resp.TimeList);
                            IList<ScopeWeekDTO> weekDTOs = Ralvario.Infrastructure.Common.Utilities.EntityUtils.MapperList<ScopeWeekResp, ScopeWeekDTO>(resp.WeekList);

                            dto.TargetList = targetDTOs;
                            dto.TimeList = timeDTOs;
                            dto.WeekList = weekDTOs;
                        }
                    }
                }
            }

            memberInfo.RedeemRule = redeemRule;
            memberInfo.ExchangeRules = exchangeRules;
            memberInfo.CouponList = couponList;
            // Addresses come from the online-order service. A failed lookup yields null here
            // without failing the search.
            memberInfo.CustomerAddresses = GetMemberAddress(memberInfo.CustomerId);

            // Guest info only overrides fields for which it has a non-empty value. A mobile number
            // needs both a region and a phone, but only the phone is copied.
            MemberGuestInfoDTO guestInfoDTO = response.Data.GuestsInfo;
            if(guestInfoDTO != null)
            {
                if (!string.IsNullOrEmpty(guestInfoDTO.UserName))
                {
                    memberInfo.CustomerName = guestInfoDTO.UserName;
                }

                if (!string.IsNullOrEmpty(guestInfoDTO.PhoneRegion) && !string.IsNullOrEmpty(guestInfoDTO.Phone))
                {
                    memberInfo.Mobile = guestInfoDTO.Phone;
                }

                if (!string.IsNullOrEmpty(guestInfoDTO.Address))
                {
                    memberInfo.GuestAddress = guestInfoDTO.Address;
                }

                if (!string.IsNullOrEmpty(guestInfoDTO.Notes))
                {
                    memberInfo.Notes = guestInfoDTO.Notes;
                }

                if (!string.IsNullOrEmpty(guestInfoDTO.Gender))
                {
                    memberInfo.Gender = guestInfoDTO.Gender;
                }

                // The guest birthday string is parsed with the short date pattern yyyy-MM-dd, e.g.
                // "1990-05-17". A string Convert.ToDateTime can't parse throws FormatException and
                // fails the whole lookup.
                if (!string.IsNullOrEmpty(guestInfoDTO.Birthday))
                {
                    var dateTimeFormat = new DateTimeFormatInfo();
                    dateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                    memberInfo.Birthday = Convert.ToDateTime(guestInfoDTO.Birthday, dateTimeFormat);
                }

                // GuestId is copied whenever guest info exists, even if it is empty.
                memberInfo.GuestId = guestInfoDTO.GuestId;
            }

            return memberInfo;
        }

        /// <summary>
        /// Same result shape as SearchMember, but the member is found by a scanned member code
        /// through ScanSearchMember. The mapping steps below repeat those of SearchMember, so a
        /// change to one usually belongs in both.
        /// </summary>
        public MemberInformationDTO ScanSearchMember(string memberCode)
        {
            MemberScanSearchQuery query = new MemberScanSearchQuery();
            query.branchId = RequestContext.BranchId;
            query.memberCode = memberCode;
            RespMessage<MemberInformationResp> response = MemberService.ScanSearchMember(Ralvario.Infrastructure.Common.Entities.RequestContext.MerchantId, query);
            if (!response.isSuccess())
            {
                // The error text reuses the "SearchMember error" prefix, so logs don't show which
                // of the two lookups failed.
                throw new MessageException(string.Format("SearchMember error ：{0}", response.Message));
            }

            if (response.Data == null)
            {
                throw new MessageException(QuokkaMessage.GetMessage(QuokkaMessageType.CM0027));
            }

            MemberInformationDTO memberInfo = Ralvario.Infrastructure.Common.Utilities.EntityUtils.Mapper<MemberInformationResp, MemberInformationDTO>(response.Data);
            // Same cents-to-units step as in SearchMember: 1250 becomes 12.50.
            memberInfo.CardBlance = decimal.Parse(response.Data.Balance.ToString()) / 100;
            memberInfo.PointBlance = response.Data.Points;
            if (response.Data.GuestsInfo != null)
            {
                memberInfo.EnableAccountSales = response.Data.GuestsInfo.EnableAccountSales;
            }
            memberInfo.Birthday = response.Data.Birthday.HasValue ? DateUtils.ConvertLongToDateTime(response.Data.Birthday.GetValueOrDefault()) : null;

            RedeemRuleDTO redeemRule = Ralvario.Infrastructure.Common.Utilities.EntityUtils.Mapper<RedeemRuleResp, RedeemRuleDTO>(response.Data.RedeemRule);
            IList<ExchangeRuleDTO> exchangeRules = Ralvario.Infrastructure.Common.Utilities.EntityUtils.MapperList<ExchangeRuleResp, ExchangeRuleDTO>(response.Data.ExchangeRules);
            IList<MemberCouponDTO> couponList = Ralvario.Infrastructure.Common.Utilities.EntityUtils.MapperList<MemberCouponResp, MemberCouponDTO>(response.Data.CouponList);
            if (couponList != null)
            {
                foreach (MemberCouponDTO dto in couponList)
                {
                    foreach (MemberCouponResp resp in response.Data.CouponList)
                    {
                        if (dto.CouponId.Equals(resp.CouponId))
                        {

                            dto.AvailStartTime = resp.AvailStartTime.HasValue ? DateUtils.ConvertLongToDateTime(resp.AvailStartTime.GetValueOrDefault()) : DateUtils.LocalTime;
                            dto.AvailEndTime = resp.AvailEndTime.HasValue ? DateUtils.ConvertLongToDateTime(resp.AvailEndTime.GetValueOrDefault()) : DateUtils.LocalTime;

                            IList<ScopeTargetDTO> targetDTOs = Ralvario.Infrastructure.Common.Utilities.EntityUtils.MapperList<ScopeTargetResp, ScopeTargetDTO>(resp.TargetList);
                            IList<ScopeTimeDTO> timeDTOs = Ralvario.Infrastructure.Common.Utilities.EntityUtils.MapperList<ScopeTimeResp, ScopeTimeDTO>(resp.TimeList);
                            IList<ScopeWeekDTO> weekDTOs = Ralvario.Infrastructure.Common.Utilities.EntityUtils.MapperList<ScopeWeekResp, ScopeWeekDTO>(resp.WeekList);

                            dto.TargetList = targetDTOs;
                            dto.TimeList = timeDTOs;
                            dto.WeekList = weekDTOs;
                        }
                    }
                }
            }

            memberInfo.RedeemRule = redeemRule;
            memberInfo.ExchangeRules = exchangeRules;
            memberInfo.CouponList = couponList;
            // As in SearchMember, a failed address lookup leaves CustomerAddresses null rather
            // than throwing.
            memberInfo.CustomerAddresses = GetMemberAddress(memberInfo.CustomerId);

            MemberGuestInfoDTO guestInfoDTO = response.Data.GuestsInfo;
            if (guestInfoDTO != null)
            {
                if (!string.IsNullOrEmpty(guestInfoDTO.UserName))
                {
                    memberInfo.CustomerName = guestInfoDTO.UserName;
                }

                if (!string.IsNullOrEmpty(guestInfoDTO.PhoneRegion) && !string.IsNullOrEmpty(guestInfoDTO.Phone))
                {
                    memberInfo.Mobile = guestInfoDTO.Phone;
                }

                if (!string.IsNullOrEmpty(guestInfoDTO.Address))
                {
                    memberInfo.GuestAddress = guestInfoDTO.Address;
                }

                if (!string.IsNullOrEmpty(guestInfoDTO.Notes))
                {
                    memberInfo.Notes = guestInfoDTO.Notes;
                }

                if (!string.IsNullOrEmpty(guestInfoDTO.Gender))
                {
                    memberInfo.Gender = guestInfoDTO.Gender;
                }

                if (!string.IsNullOrEmpty(guestInfoDTO.Birthday))
                {
                    var dateTimeFormat = new DateTimeFormatInfo();
                    dateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                    memberInfo.Birthday = Convert.ToDateTime(guestInfoDTO.Birthday, dateTimeFormat);
                }

                memberInfo.GuestId = guestInfoDTO.GuestId;
            }

            return memberInfo;
        }

        /// <summary>
        /// Returns the member count for the current merchant and branch. A failed call is logged
        /// and reported as 0, the same value an empty branch returns.
        /// </summary>
        public Int32 GetMembeCount()
        {
            RespMessage<Int32> response = MemberService.MemberCount(Ralvario.Infrastructure.Common.Entities.RequestContext.MerchantId,Ralvario.Infrastructure.Common.Entities.RequestContext.BranchId);
            if (!response.isSuccess())
            {
                LogHelper.Info(string.Format("Get member count info fail:{0}", response.Message));
                return 0;
            }

            return response.Data;
        }

        /// <summary>
        /// Only IsActive and Notes are sent in the modify command, with CustomerId naming the
        /// member. A service failure comes back as a false BooleanResult carrying its message, not
        /// as an exception.
        /// </summary>
        public BooleanResult UpdateMember(CrmMemberUpdateReq memberUpdateReq)
        { 
            ModifyMemberInfoCommand command = new ModifyMemberInfoCommand();
            command.isActive = memberUpdateReq.IsActive;
            command.notes = memberUpdateReq.Notes;

            RespMessage<string> response = MemberService.ModiyMember(Ralvario.Infrastructure.Common.Entities.RequestContext.MerchantId, memberUpdateReq.CustomerId, command);
            return BooleanResult.Value(response.isSuccess(),response.Message);
        }

        /// <summary>
        /// Lists every member of the current branch as brief DTOs. Unlike the count, a failure is
        /// logged and then thrown.
        /// </summary>
        public IList<MemberBriefDTO> GetMemberBriefList()
        {
            RespMessage<ItemListRecord<MemberBrieResp>> response = MemberService.MemberBriefInfoList(Ralvario.Infrastructure.Common.Entities.RequestContext.MerchantId, RequestContext.BranchId);
            if (!response.isSuccess())
            {
                LogHelper.Info(string.Format("Get member list info fail:{0}", response.Message));
                throw new MessageException(response.Message);
            }

            IList<MemberBriefDTO> resultList = new List<MemberBriefDTO>();
            // Each record is mapped, then any non-empty guest UserName, Phone (only when
            // PhoneRegion is also set) and Email replace Alias, Mobile and Email.
            foreach(MemberBrieResp brieResp in response.Data.RecordList)
            {
                MemberBriefDTO dto = Ralvario.Infrastructure.Common.Utilities.EntityUtils.Mapper<MemberBrieResp, MemberBriefDTO>(brieResp);

                MemberGuestInfoDTO guestInfoDTO = brieResp.GuestsInfo;
                if (guestInfoDTO != null)
                {
                    if (!string.IsNullOrEmpty(guestInfoDTO.UserName))
                    {
                        dto.Alias = guestInfoDTO.UserName;
                    }

                    if (!string.IsNullOrEmpty(guestInfoDTO.PhoneRegion) && !string.IsNullOrEmpty(guestInfoDTO.Phone))
                    {
                        dto.Mobile = guestInfoDTO.Phone;
                    }

                    if (!string.IsNullOrEmpty(guestInfoDTO.Email))
                    {
                        dto.Email = guestInfoDTO.Email;
                    }

                    dto.GuestId = guestInfoDTO.GuestId;
                }

                resultList.Add(dto);

            }

            return resultList;
        }

        /// <summary>
        /// Paged form of GetMemberBriefList. pageSize, pageIndex and searchKey go to the service
        /// unchanged, and each record gets the same guest override as the full list.
        /// </summary>
        public IList<MemberBriefDTO> GetPageMemberBriefList(int pageSize,int pageIndex,string searchKey)
        {
            RespMessage<ItemListRecord<MemberBrieResp>> response = MemberService.MemberBriefInfoPageList(Ralvario.Infrastructure.Common.Entities.RequestContext.MerchantId, RequestContext.BranchId, pageSize, pageIndex, searchKey);
            if (!response.isSuccess())
            {
                LogHelper.Info(string.Format("Get member list info fail:{0}", response.Message));
                throw new MessageException(response.Message);
            }

            IList<MemberBriefDTO> resultList = new List<MemberBriefDTO>();
            foreach (MemberBrieResp brieResp in response.Data.RecordList)
            {
                MemberBriefDTO dto = Ralvario.Infrastructure.Common.Utilities.EntityUtils.Mapper<MemberBrieResp, MemberBriefDTO>(brieResp);

                MemberGuestInfoDTO guestInfoDTO = brieResp.GuestsInfo;
                if (guestInfoDTO != null)
                {
                    if (!string.IsNullOrEmpty(guestInfoDTO.UserName))
                    {
                        dto.Alias = guestInfoDTO.UserName;
                    }

                    if (!string.IsNullOrEmpty(guestInfoDTO.PhoneRegion) && !string.IsNullOrEmpty(guestInfoDTO.Phone))
                    {
                        dto.Mobile = guestInfoDTO.Phone;
                    }

                    if (!string.IsNullOrEmpty(guestInfoDTO.Email))
                    {
                        dto.Email = guestInfoDTO.Email;
                    }

                    dto.GuestId = guestInfoDTO.GuestId;
                }

                resultList.Add(dto);

            }

            return resultList;
        }

        /// <summary>
        /// Returns the service response as is, so the caller must check its success flag itself.
        /// </summary>
        public RespMessage<MemberCodeRuleDTO> GetMemberCodeRule()
        {
            string merchantId = Ralvario.Infrastructure.Common.Entities.RequestContext.MerchantId;
            return MemberService.MemberCodeRuleQuery(merchantId);
        }

        /// <summary>
        /// Used by both member lookups. A failure is logged and returns null, while a success
        /// returns the record list exactly as the service gave it.
        /// </summary>
        public IList<Ralvario.Quokka.Online.Service.Dommain.OnlineOrder.CustomerAddressDTO> GetMemberAddress(string customerId)
        {
            RespMessage<ItemListRecord<CustomerAddressDTO>> response = OnlineOrderService.GetCustomerAddress(customerId);
            if (!response.isSuccess())
            {
                LogHelper.Info(string.Format("Get member address info fail:{0}", response.Message));
                return null;
            }

            return response.Data.RecordList;
        }

        /// <summary>
        /// Binds a hardware code to a member code, recording who made the change. The result is the
        /// service's success flag and message.
        /// </summary>
        public BooleanResult MemberHardwareModify(MemberHardwareModifyReq modifyReq)
        {
            MemberHardwareModifyCommand command = new MemberHardwareModifyCommand() 
            { 
                memberCode = modifyReq.MemberCode,
                hardwareCode = modifyReq.HardwareCode,
                operatedBy = modifyReq.OperatedBy
            };

            RespMessage<string> response = MemberService.MemberHardwareModify(Ralvario.Infrastructure.Common.Entities.RequestContext.MerchantId, command);
            return BooleanResult.Value(response.isSuccess(), response.Message);
        }

        /// <summary>
        /// Builds and sends an invoice email for one order. Unknown orders and orders not flagged
        /// Credit throw MessageException before anything is written or sent.
        /// </summary>
        public BooleanResult SendOrderEmail(SendOrderEmailCommand command)
        {
            OrderHead OrderData = OrderService.GetOrderByOrderNo(command.OrderNo);
            // An order number that matches nothing throws the CM0033 message.
            if (OrderData == null)
            {
                throw new MessageException(QuokkaMessageType.CM0033);
            }

            // 不是掛帳的話 不允許發送
            if (OrderData.Credit == false)
            {
                throw new MessageException(QuokkaMessageType.CM0090);
            }

            // The cached profile supplies the branch initial for invoice numbers, the ABN, account
            // payment texts and the GST label.
            ProfileRoot MallInfo = ProfileService.GetProfileRootCache();

            // A missing invoice number is generated from the branch initial and the first six
            // characters of the order number, then written back with UpdateOrderInvoiceCode before
            // the email is built. An order number shorter than six characters makes Substring
            // throw.
            if (string.IsNullOrEmpty(OrderData.InvoiceNo))
            {
                string base62time = OrderData.OrderNo.Substring(0, 6);
                OrderData.InvoiceNo = OrderHeadRepository.GetNextInvoiceNo(MallInfo.BranchInfo.Initial, base62time);
                OrderHeadRepository.UpdateOrderInvoiceCode(OrderData.OrderNo, OrderData.InvoiceNo);
            }

            // Money fields pass through DigitHelper.MoneyToCent. The discount is the sum of three
            // fields, e.g. 5.00 + 2.00 + 1.00 = 8.00 before conversion. The amount is Price × Qty
            // summed over every order item, e.g. 2 × 4.50 + 1 × 3.00 = 12.00.
            InvoiceMailMainCommand invoiceMainCommand = new InvoiceMailMainCommand()
            {
                email = command.Email,
                orderNo = OrderData.OrderNo,
                invoiceNo = OrderData.InvoiceNo,
                orderDate = OrderData.OrderDate.ToString("yyyy-MM-dd HH:mm:ss"),
                tableNo = OrderData.TableNo,
                opName = OrderData.OpName,
                fullTotalAmount = DigitHelper.MoneyToCent(OrderData.FullTotalAmount),
                serviceCharge = DigitHelper.MoneyToCent(OrderData.ServiceCharge),
                otherCharge = DigitHelper.MoneyToCent(OrderData.OtherCharge),
                deliveryFee = DigitHelper.MoneyToCent(OrderData.DeliveryFee),
                packageCharge = DigitHelper.MoneyToCent(OrderData.PackageCharge),
                tips = DigitHelper.MoneyToCent(OrderData.Tips),
                surcharge = DigitHelper.MoneyToCent(OrderData.Surcharge),
                specialCharge = DigitHelper.MoneyToCent(OrderData.SpecialCharge),
                redeemPointsAmount = DigitHelper.MoneyToCent(OrderData.RedeemPoints),  
                discountAmount = DigitHelper.MoneyToCent(OrderData.VoucherAmount + OrderData.VoucherDiscount + OrderData.DollarDiscount),
                amount = DigitHelper.MoneyToCent(OrderData.OrderItems.Sum(x=>x.Price * x.Qty)),
                gst = DigitHelper.MoneyToCent(OrderData.GST),
                saleReceivableAmount = DigitHelper.MoneyToCent(OrderData.SaleReceivableAmount),
                abn = MallInfo.BranchInfo.ABN,
                includeAccountPayInfo = command.IncludeAccountPayInfo,
                accPaymentDetail = MallInfo.SysPaymentOption.ACC_PAYMENT_DETAIL,
                accPaymentTerms = MallInfo.SysPaymentOption.ACC_PAYMENT_TERMS,
                dropFraction = DigitHelper.MoneyToCent(OrderData.DropFraction)
            };

            invoiceMainCommand.currency = FormatHelper.LocalSystemCurrency(); 
            // Checked in this order: table service, quick sale, the delivery flag, phone pickup,
            // then TakeAway. So a table-service order with Delivery set is still labelled "Table
            // Service".
            if (OrderData.BillKind == Order.Service.Domain.Enums.BillKindEnum.TableService)
            {
                invoiceMainCommand.orderTypeDesc = "Table Service";
            }
            else if (OrderData.BillKind == Order.Service.Domain.Enums.BillKindEnum.QuickSale)
            {

                invoiceMainCommand.orderTypeDesc = "Quick Service";
            }
            else if (OrderData.Delivery == true)
            {
                invoiceMainCommand.orderTypeDesc = "Delivery";
            }
            else if (OrderData.OrderType == Order.Service.Domain.Enums.OrderTypeEnum.PhoneOrderPickUp)
            {
                invoiceMainCommand.orderTypeDesc = "Pickup";
            }
            else
            {
                invoiceMainCommand.orderTypeDesc = "TakeAway";
            }

            // Each receivable row for the order becomes one payment line. Adjust rows read
            // "Change" and refunds get a suffix, e.g. "Cash(Refund)". Amounts go through
            // MoneyToCent.
            IEnumerable<RecvAcct> recvAccts = RecvAcctService.ListByParentId(OrderData.OrderNo);

            List<InvoicePaymentItemCommand> payments = new List<InvoicePaymentItemCommand>();
            foreach (RecvAcct recvAcct in recvAccts)
            {
                InvoicePaymentItemCommand itemCommand = new InvoicePaymentItemCommand();
                if (recvAcct.PaymentFlag == RecvAcctPaymentFlagEnum.Adjust)
                {
                    itemCommand.payBy = "Change";
                }
                else if (recvAcct.PaymentFlag == RecvAcctPaymentFlagEnum.Refund)
                {
                    itemCommand.payBy = recvAcct.PayBy + "(Refund)";
                }
                else
                {
                    itemCommand.payBy = recvAcct.PayBy;
                }

                itemCommand.amount = DigitHelper.MoneyToCent(recvAcct.PaidAmount);

                payments.Add(itemCommand);
            }

            invoiceMainCommand.payments = payments.ToList();
            // Menu lines are built from the full order item list, and SetInvoiceMenuItems drops
            // the "----" rows itself.
            invoiceMainCommand.items = SetInvoiceMenuItems(OrderData.OrderItems);

            // 如果EFT POS有交易资料，把EFT交易confirm紙發送給客戶
            string eftConfirmReceipt = GetEFTPosReceipt(OrderData.OrderNo);
            // An empty receipt string leaves eftReceipt unset on the command.
            if (!string.IsNullOrEmpty(eftConfirmReceipt))
            {
                invoiceMainCommand.eftReceipt = eftConfirmReceipt;
            }


            // The GST label comes from the print options, and the email is sent through the
            // settlement service, whose success flag and message are returned.
            invoiceMainCommand.gstName = MallInfo.SysPrintOption.GetGstName();
            RespMessage<string> response = SettlementService.SendInvoiceEmail(Ralvario.Infrastructure.Common.Entities.RequestContext.MerchantId, invoiceMainCommand);
            return BooleanResult.Value(response.isSuccess(), response.Message);
        }

    /// <summary>
    /// Turns order items into invoice lines. Each line has the menu item's Description1, the
    /// quantity × 1000 as an integer, an amount of zero for gifts or Qty × Price through
    /// MoneyToCent otherwise, the condition as an int and its nesting depth.
    /// </summary>
    public List<InvoiceMenuItemCommand> SetInvoiceMenuItems(IList<OrderItem> items)
        {
            InvoiceMenuItemCommand item = null;
            List<InvoiceMenuItemCommand> menuItems = new List<InvoiceMenuItemCommand>();
            // All menu items are fetched in one call by item code, then matched in memory, taking
            // the first menu item whose ItemCode equals the order item's.
            IEnumerable<MenuItem> itemlist = MenuItemService.ListByItemCodes(items.Select(x => x.ItemCode).ToList());
            foreach (OrderItem _item in items)
            {
                // Items whose code is "----" produce no invoice line.
                if (_item.ItemCode == "----")
                    continue;
                MenuItem MenuItem = itemlist.Where(x => x.ItemCode == _item.ItemCode).FirstOrDefault();
                item = new InvoiceMenuItemCommand();
                item.description = MenuItem.Description1;
                // Quantity is sent in thousandths, and Convert.ToInt32 rounds to the nearest
                // integer: 1.5 becomes 1500 and 0.3333 gives 333.3, which becomes 333.
                item.qty = Convert.ToInt32(_item.Qty * 1000);

                if (_item.GiftFlag)
                {
                    item.amount = 0;
                }
                else
                {
                    item.amount = DigitHelper.MoneyToCent(_item.Qty * _item.Price);
                }
                item.condition = ((int)_item.Condition);

                // Depth is computed against the full item list, including the "----" rows, so
                // parents among them still count.
                item.subLevel = GetSubLevel(_item, items);

                menuItems.Add(item);
            }

            return menuItems;

        }

        /// <summary>
        /// Counts how many parent links lie between an item and its root, a root being an item
        /// whose SerialNo equals its ParentSerialNo. With root A (1, parent 1), child B (2, parent
        /// 1) and grandchild C (3, parent 2), A gives 0, B gives 1 and C gives 2.
        /// </summary>
        public int GetSubLevel(OrderItem subItem, IList<OrderItem> items)
        {
            int index = 0;
            OrderItem tempItem = subItem;
            while (true)
            {
                // Each step looks up the current item's parent by serial number and climbs one
                // level.
                OrderItem item = items.Where(x => x.SerialNo == tempItem.ParentSerialNo).FirstOrDefault();
                // Reaching the root stops the walk. If the starting item is the root itself, its
                // parent lookup returns itself and the depth stays 0.
                if (item.SerialNo == item.ParentSerialNo)
                {
                    if (tempItem.SerialNo == item.SerialNo)
                    {
                        break;
                    }
                    index++;
                    break;
                }
                index++;
                tempItem = item;
            }
            return index;
        }

        /// <summary>
        /// Joins the customer receipts of the order's EFT transactions into one string. An empty
        /// string means there are none.
        /// </summary>
        public string GetEFTPosReceipt(string orderNo)
        {
            IEnumerable<EftTransactionActive> eftTransactions =  EftTransactionActiveService.ListTransactionDataByOrder(orderNo);
            // A null or empty transaction list returns string.Empty, which SendOrderEmail treats
            // as "no receipt".
            if(eftTransactions == null || eftTransactions.Count() <= 0)
            {
                return string.Empty;
            }

            StringBuilder eftConfirmReceipt = new StringBuilder();
            // Internal EFTPOS transactions add at most one receipt. This flag makes that lookup
            // run only once, at the position of the first internal transaction. Other transactions
            // add their receipts in list order.
            bool hasCheckInternal = false;
            foreach(EftTransactionActive item in eftTransactions)
            {
                if(item.EFTPOSType == EFTPOSTypeEnum.EFTPOSInternal)
                {
                    if(!hasCheckInternal)
                    {
                        // From all internal transactions, only the most recent whose trimmed
                        // Result is "APPROVED" contributes. If none is approved, internal
                        // transactions add nothing.
                        EftTransactionActive verifyInternal = eftTransactions.Where(x => x.EFTPOSType == EFTPOSTypeEnum.EFTPOSInternal && x.Result.Trim() == "APPROVED")
                                                               .OrderByDescending(x => x.CreateAt)
                                                               .FirstOrDefault();
                        if(verifyInternal != null)
                        {
                            eftConfirmReceipt.Append(verifyInternal.CustomerReceipt);
                        }

                        hasCheckInternal = true;
                    }
                }
                else
                {
                    eftConfirmReceipt.Append(item.CustomerReceipt);
                }
            }

            return eftConfirmReceipt.ToString();
        }

        /// <summary>
        /// Sends a points adjustment for the current merchant and branch. The related business id
        /// is "POS" followed by the current UTC Unix seconds, and the outcome is the success flag
        /// and message the service returns.
        /// </summary>
        public BooleanResult PointsAdjustment(PointsAdjustmentCommand command)
        {
            PosPointsAdjustmentCommand adjustmentCommand = new PosPointsAdjustmentCommand();
            adjustmentCommand.merchantId = Ralvario.Infrastructure.Common.Entities.RequestContext.MerchantId;
            adjustmentCommand.branchId = Infrastructure.Common.Entities.RequestContext.BranchId;
            adjustmentCommand.customerId = command.CustomerId;
            // The adjustment time goes to the service as a long produced by DateUtils, the same
            // conversion family the lookups use to read timestamps back.
            adjustmentCommand.activityTime = Ralvario.Infrastructure.Common.Utilities.DateUtils.ConvertDateTimeToLong(command.AdjustmentTime);
            adjustmentCommand.activityType = command.ActivityType;
            // Points are scaled by 100 and the cast drops the fraction toward zero: 12.345 becomes
            // 1234 and -1.255 becomes -125.
            adjustmentCommand.intPoint = (int)(command.Point * 100);
            adjustmentCommand.operatorName = command.Operator;
            adjustmentCommand.relateBusinessId = "POS" + DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            adjustmentCommand.reason = command.Reason;
            adjustmentCommand.operateBy = command.Operator;
            // The merchant and customer ids are passed both as arguments and inside the command,
            // and both come from the same sources.
            var response = SettlementService.PointsAdjustment(Ralvario.Infrastructure.Common.Entities.RequestContext.MerchantId, command.CustomerId, adjustmentCommand);
            return BooleanResult.Value(response.isSuccess(), response.Message);
        }
        #endregion
    }
}
