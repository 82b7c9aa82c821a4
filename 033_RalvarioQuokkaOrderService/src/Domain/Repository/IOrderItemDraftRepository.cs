/*
 * OrderItemDraft storage: a status update for a list of draft lines under one orderNo, and
 * SpeedInsert for a list of lines.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IOrderItemDraftRepository : IBaseRepository<OrderItemDraft>
    {
        void UpdateDraftStatus(string orderNo, List<OrderItemDraft> orderItems);

        /// <summary>
        /// Inserts the draft lines one by one.
        /// </summary>
        void SpeedInsert(List<OrderItemDraft> orderItems);
    }
}
