/*
 * A settlement service that adds no members, so all its behaviour comes from BaseService over the
 * settlement repository.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Entity;

namespace Ralvario.Quokka.Payment.Service.Application
{
    public class EftSettlementService : BaseService<EftSettlement, IEftSettlementRepository>, IEftSettlementService
    {

    }
}
