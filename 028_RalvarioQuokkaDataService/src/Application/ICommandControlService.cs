/*
 * Declares the command-control service, which adds to the base CommandControl operations a lookup
 * of init commands filtered by a CommandTypeEnum value.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Application
{
    public interface ICommandControlService: IBaseService<CommandControl>
    {
        IEnumerable<CommandControl> GetInitCommands(CommandTypeEnum type);
    }
}
