/*
 * Declares a single member point change for one customer under a merchant, driven by a
 * MemberPointActivityCommand and returning a string-typed RespMessage.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;

namespace Ralvario.Quokka.Crm.Service.Application
{
    public interface IPointService
    {
        RespMessage<string> ChangeMemberPoint(string merchantId, long customerId, MemberPointActivityCommand command);
    }
}
