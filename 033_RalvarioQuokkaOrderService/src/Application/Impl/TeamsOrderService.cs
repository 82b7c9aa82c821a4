/*
 * Marks a team order finished: it loads the order through GetById with the team number, sets its
 * Status to TeamsOrderStatusEnum.Finish, and saves it back with UpdateById keyed on TeamNo. The
 * method returns the BooleanResult of that update.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class TeamsOrderService : BaseService<TeamsOrder, ITeamsOrderRepository>, ITeamsOrderService
    {

        public BooleanResult FinishTeams(string teamNo)
        {
            TeamsOrder teamsOrder = GetById(teamNo);
            teamsOrder.Status = TeamsOrderStatusEnum.Finish;
            return base.UpdateById(teamsOrder, teamsOrder.TeamNo);
        }
    }
}
