/*
 * Maps command-control rows onto the listed columns and overrides IsTracking to return false. All
 * reads and writes are left to BaseRepository.
 */
using Dapper;
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class CommandControlRepository : BaseRepository<CommandControl>, ICommandControlRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
             {
                "BuzId",
                "CommandType",
                "Command",
                "Version",
                "Status",
                "StopFlag",
                "CreatedAt",
                "UpdatedAt"
             };
        }
        /// <summary>
        /// Whatever BaseRepository does with this flag applies with false for this entity.
        /// </summary>
        public override bool IsTracking()
        {
            return false;
        }
    }
}
