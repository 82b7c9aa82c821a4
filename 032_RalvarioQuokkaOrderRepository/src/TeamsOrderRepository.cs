/*
 * Supplies the column list for the TeamsOrder repository (team number and name, status, type and
 * operation time) and adds no queries of its own.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository;
public class TeamsOrderRepository : BaseRepository<TeamsOrder>, ITeamsOrderRepository
{
    public override string[] ListColumns()
    {
        return new List<string>()
        {
               "TeamNo",
               "TeamName",
               "Status",
               "Type",
               "OperatedAt",
        }.ToArray();
    } 
}
