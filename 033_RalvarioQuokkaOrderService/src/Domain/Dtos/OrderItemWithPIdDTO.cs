/*
 * An OrderItem with an extra PId value carried alongside its fields.
 */
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Dtos
{
    public class OrderItemWithPIdDTO : OrderItem
    {
        public long PId { get; set; }
    }
}
