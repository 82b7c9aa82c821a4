/*
 * Declares the self-service settings service: the base SelfSetting operations plus handling a
 * cloud change request, which returns a string response message.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Application;

public    interface  ISelfService : IBaseService<SelfSetting>
{
    RespMessage<string> SelfServiceChangeMonitor(SelfSettingCloudReq self);
}
