/*
 * Lists command-control records as DTOs and changes the status of one record. Reads ask the
 * injected service for the initial commands of a type and map the entities with EntityUtils.
 * Updates load the entity by id, set its status and timestamp, mark it dirty and save it back by
 * id.
 */
using System.Collections.Generic;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Dtos;

namespace Ralvario.Quokka.Facade.Data
{
    public class CommandControlFacade
    {
        [Inject]
        public ICommandControlService CommandControlService { get; set; }

        public IEnumerable<CommandControlDTO> GetCommand(CommandTypeEnum type)
        {
            //将DO转成DTO
            return EntityUtils.MapperList<CommandControl, CommandControlDTO>(CommandControlService.GetInitCommands(type));
        }
        
        /// <summary>
        /// 修改指令状态
        /// </summary>
        public BooleanResult UpdateCommandStatus(UpdateCommandControlReq req)
        {
            var def = CommandControlService.GetById(req.BuzId);
            def.Status = req.Status;
            def.UpdatedAt = DateUtils.LocalTime;
            // Flags the changed entity before it is passed to UpdateById, whose result is returned
            // unchanged; the id is passed as a string.
            def.MarkDirty();
            return CommandControlService.UpdateById(def, req.BuzId.ToString());
        }
    }
}
