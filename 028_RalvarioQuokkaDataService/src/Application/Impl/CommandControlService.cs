/*
 * Returns command controls of one type that are in the Init status and are not flagged as stopped.
 * The repository is supplied through Ninject property injection, and the filter is applied when
 * the caller enumerates the result.
 */
using Ninject;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl;

public class CommandControlService : BaseService<CommandControl, ICommandControlRepository>, ICommandControlService
{
    [Inject]
    public  ICommandControlRepository CommandControlRepository { get; set; }

    public IEnumerable<CommandControl> GetInitCommands( CommandTypeEnum type)
    {
         
        return    CommandControlRepository.ListAll().Where(x => x.StopFlag == false && x.CommandType == type && x.Status==CommandControlStatusEnum.Init);
    }
}
