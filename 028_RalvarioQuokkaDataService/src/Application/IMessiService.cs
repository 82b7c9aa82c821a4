/*
 * Declares the Messi service: the base operations, a MessiQuery search that returns DTOs or a
 * count DTO, and an add from a create command that reports a BooleanResult.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Application;

public interface IMessiService : IBaseService<Messi>
{
    IEnumerable<MessiDTO> Search(MessiQuery query);

    MessiNumberDTO SearchCount(MessiQuery query);

    BooleanResult Add(MessiCreateCmd cmd);
}
