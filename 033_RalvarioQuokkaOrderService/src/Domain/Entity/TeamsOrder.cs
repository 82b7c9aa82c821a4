/*
 * Maps a team order to the teamsorder table, keyed by team number, with its name, status, type and
 * an operation time.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using System;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("teamsorder")]
    public class TeamsOrder : AbstractBaseEntity
    {
        [IdField]
        public string TeamNo { get; set; } //团队号

        public string TeamName { get; set; } //团队名称

        public TeamsOrderStatusEnum Status { get; set; } //团队状态

        public TeamsOrderTymeEnum Type { get; set; } //团队类型

        public DateTime OperatedAt { get; set; } //操作时间
    }
}
