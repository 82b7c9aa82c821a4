/*
 * Declares the machine-link-table-group service: the base operations plus listing the groups for
 * one table number.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

public   interface  IMachineLinkTableGroupService : IBaseService<MachineLinkTableGroup>
{
     IEnumerable<MachineLinkTableGroup>  ListByTableNo(string tableNo);
}
