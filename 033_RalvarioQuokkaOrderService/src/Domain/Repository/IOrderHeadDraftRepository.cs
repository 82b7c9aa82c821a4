/*
 * OrderHeadDraft storage adding GetValidById, which takes the bill's orderNo string, and a
 * single-head SpeedInsert.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IOrderHeadDraftRepository : IBaseRepository<OrderHeadDraft>
    {
        OrderHeadDraft GetValidById(string orderNo);

        /// <summary>
        /// Inserts one draft head.
        /// </summary>
        void SpeedInsert(OrderHeadDraft orderHD);
    }
}
