using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Order.Service.Domain.Dtos.PushCenter;
using Ralvario.Quokka.Order.Service.Domain.Entity.PushCenter;
using Ralvario.Quokka.DataSync.Service.Domain.Enums;

namespace Ralvario.Quokka.DataSync.Service;
/// <summary>
/// Tracks which order numbers have reached each push stage.
/// </summary>
public interface IPushProcessService:IBaseService<PushProcess>
{
    /// <summary>
    /// pull swith of push data
    /// </summary>
    /// <param name="orderNos"></param>
    /// <param name="field"></param>
    bool UpdatePushProcess(List<string> orderNos,UpFieldEnum field);

    /// <summary>
    /// push to numbat again
    /// </summary>
    /// <param name="orderNos"></param>
    bool DataUnity(List<string> orderNos);

    /// <summary>
    /// pageNo and pageSize are not nullable here, unlike ListRecords on the request service.
    /// </summary>
    PushProcessRecordDTO GetRecords(int pageNo,int pageSize);

    RespMessage<bool> RePush();
}
