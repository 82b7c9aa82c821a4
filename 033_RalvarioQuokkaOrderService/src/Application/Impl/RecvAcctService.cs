/*
 * Manages the RecvAcct payment rows attached to an order, mostly by delegating to
 * IRecvAcctRepository, with OrderNo passed as the parent id. Append is the one method with logic
 * of its own: it numbers each new row within its order. The filtered listings load every row of
 * the order and then filter in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class RecvAcctService : BaseService<RecvAcct, IRecvAcctRepository>, IRecvAcctService
	{
        public bool UpdateOrderPayment(UpdateAcctCommand command)
        {
            return GetRepository().UpdateOrderPayment(command);
        }
        
        /// <summary>
        /// Gives the new row the next IDNo within its order: the highest existing IDNo plus one, or
        /// 1 when the order has no rows yet. Example: existing IDNos 1, 2 and 4 give 5.
        /// </summary>
        public void Append(RecvAcct recvAcct)
        {
            var recvAccts = GetRepository().ListByParentId(recvAcct.OrderNo);
            var IDNo = 0;
            if (recvAccts != null && recvAccts.Count() > 0)
            {
                IDNo = recvAccts.Max(c => c.IDNo);
            }
            recvAcct.IDNo = IDNo + 1;
            Add(recvAcct);
        }
        
        public bool RemoveOrderPayment(string orderNo)
        {
            return GetRepository().RemoveByParentId(orderNo);
        }
        
        public decimal GetCashAmount(DateTime startTime, DateTime endTime)
        {
            return GetRepository().GetCashAmount(startTime, endTime);
        } 
        
        public IEnumerable<RecvAcct> ListRecvAcctByPayBy(string orderNo, string payBy)
        {
            return GetRepository().ListByParentId(orderNo).Where(x => x.PayBy == payBy);
        }
        
        public IEnumerable<RecvAcct> ListOrderRecvAcct(string orderNo)
        {
            return GetRepository().ListByParentId(orderNo);
        }
        
        /// <summary>
        /// Returns a lazily filtered sequence, so IDNOs is read each time the result is enumerated.
        /// </summary>
        public IEnumerable<RecvAcct> ListOrderRecvAcctByIDNos(string orderNo,List<int> IDNOs)
        {
            return GetRepository().ListByParentId(orderNo).Where(x => IDNOs.Contains(x.IDNo));
        }
	}
}
