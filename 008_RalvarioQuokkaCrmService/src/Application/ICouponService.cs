/*
 * Declares one check of a customer's preferential rights under a merchant, taking a
 * CouponRightQuery and returning a ValidDiscountResp inside a RespMessage.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Crm.Service.Queries;

namespace Ralvario.Quokka.Crm.Service.Application
{
    public interface ICouponService
    {
        RespMessage<ValidDiscountResp> ValidPreferential(string merchantId, long customerId, CouponRightQuery query);
    }
}
