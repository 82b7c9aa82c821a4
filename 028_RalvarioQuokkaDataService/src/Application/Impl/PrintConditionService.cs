/*
 * Exposes print conditions through BaseService and adds no behaviour of its own.
 */
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Application.Impl;
public class PrintConditionService : BaseService<PrintCondition, IPrintConditionRepository>,IPrintConditionService
{
}
