/*
 * Records and queries member credit sales. AddAccountSales builds a new sales row from an order
 * head and a receipt, and the query and update methods forward their arguments to the injected
 * repository. SendStatementEmail does not touch the repository: it posts a statement command over
 * HTTP to a configured order service endpoint scoped to the current merchant.
 */
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    /// <summary>
    /// 结账服务实现
    /// </summary> 
    public class AccountSalesService : Ralvario.Infrastructure.Common.DDD.BaseService<AccountSales, IAccountSalesRepository>, IAccountSalesService
    {

        /// <summary>
        /// Ninject injects this property. Every repository-backed method in this class uses it
        /// rather than the base class GetRepository, so it must be set before any of them runs.
        /// </summary>
        [Inject]
        public IAccountSalesRepository AccountSalesRepository
        {
            get;
            set;
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="orderHead"></param>
        /// <param name="recvAcct"></param>
        public void AddAccountSales(OrderHead orderHead,RecvAcct recvAcct)
        {
            // The row starts with nothing paid: SalesAmount takes the receipt's PaidAmount and
            // PaidAmount is 0, so a receipt of 50 gives SalesAmount 50 and PaidAmount 0. A null
            // GuestId on the order head is stored as 0, and each timestamp reads DateUtils.NowTime
            // separately.
            var add = new AccountSales
            {
                GuestId = orderHead.GuestId ?? 0,
                Credit = false,
                CreatedAt = DateUtils.NowTime,
                GuestName = orderHead.CustomerName,
                MachineID = recvAcct.MachineID,
                OpName = recvAcct.OpName,
                OrderNo = recvAcct.OrderNo,
                PaidAmount = 0,
                SalesAmount = recvAcct.PaidAmount,
                UpdatedAt = DateUtils.NowTime,
                UpdatedBy = recvAcct.OpName,
                Notes = orderHead.Notes,
            };
            // Only a null customer name is replaced with the fixed text "Unknow"; an empty string
            // is stored as it is.
            if (add.GuestName == null)
                add.GuestName = "Unknow";
            AccountSalesRepository.Add(add);
        }
        /// <summary>
        /// 查询会员还款记录
        /// </summary>
        /// <param name="guestId"></param>
        /// <returns></returns>
        public List<AccountSales> QueryGuestNotPayList(long guestId)
        {
             // The member id is forwarded as given, and the repository decides which rows count as
             // unpaid.
             return AccountSalesRepository.QueryGuestNotPayList(guestId);
        }
        /// <summary>
        /// 查询还款记录
        /// </summary>
        /// <returns></returns>
        public List<AccountSales> QueryNotPayList()
        {
            return AccountSalesRepository.QueryNotPayList();
        }
        /// <summary>
        /// 更新还款记录
        /// </summary>
        /// <param name="item"></param>
        public void UpdateAccountSales(AccountSales item)
        {
            AccountSalesRepository.UpdateAccountSales(item);
        }
        /// <summary>
        /// Builds the URL from configuration and the request's merchant id, then returns the HTTP
        /// helper's response wrapper to the caller directly.
        /// </summary>
        public RespMessage<string> SendStatementEmail(AccountSalesStatementCommand command)
        {
            // For example, a ServiceUrl S and merchant id 12 give
            // S/api/vs/order/12/statement-email.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/order/{RequestContext.MerchantId}/statement-email";
            HttpHelper<string> http = new HttpHelper<string>();
            // The command object is the request payload, and null is passed as the third argument.
            return http.HTTPJsonPost(url, command, null);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="guestId"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public List<AccountSales> QueryGuestAccountSalseList(long guestId, DateTime startTime, DateTime endTime)
        {
            // Both time bounds pass through unchecked, so the repository decides whether the range
            // is inclusive and what happens when start is after end.
            return AccountSalesRepository.QueryGuestAccountSalseList(guestId, startTime, endTime);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="guestId"></param>
        /// <param name="guestName"></param>
        public void UpdateAccountSalesGuestName(long guestId, string guestName)
        {
            // Both values reach the repository unchanged. Unlike AddAccountSales, this method
            // makes no substitution for a null guestName.
            AccountSalesRepository.UpdateAccountSalesGuestName(guestId, guestName);
        }
        /// <summary>
        /// 查询还款记录按时间
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public List<AccountSales> QueryAccountSalesList(DateTime startTime, DateTime endTime)
        {
            return AccountSalesRepository.QueryAccountSalesList(startTime,endTime);
        }
    }
}
