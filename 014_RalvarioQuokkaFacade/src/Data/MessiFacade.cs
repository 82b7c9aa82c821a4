/*
 * Passes Messi searches and counts straight to the injected Messi service, and adds extra steps to
 * creation and read-flag changes. On creation, a blank order number is filled in from the table's
 * tablet order. On a read-flag change, the stored record is loaded, changed and saved. If that
 * save succeeds on a call-for-service record with an order number, a synchronous print job is
 * queued for that order.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Data;

public class MessiFacade
{
    [Inject]
    public IMessiService MessiService { get; set; }

    [Inject]
    public PrintFacade PrintFacade { get; set;}

    [Inject]
    public OrderQueryFacade OrderQueryFacade { get; set; }

    public IEnumerable<MessiDTO> Search(MessiQuery query)
    {
        return MessiService.Search(query);
    }
    
    public MessiNumberDTO SearchCount(MessiQuery query)
    {
        return MessiService.SearchCount(query);
    }

    public BooleanResult Add(MessiCreateCmd cmd)
    {
        // An order number sent by the caller is kept; the table lookup runs only when that number
        // is blank and a table number is present.
        if(string.IsNullOrWhiteSpace(cmd.OrderNo) && !string.IsNullOrWhiteSpace(cmd.TableNo))
        {
            cmd.OrderNo = OrderQueryFacade.GetTabletOrderNo(cmd.TableNo);
        }
        
        return MessiService.Add(cmd);
    }

    public BooleanResult UpdateReadFlag(long buzId, MessiReadFlagChangeCmd cmd)
    {
        var buzEntity = MessiService.GetById(buzId);
        if (buzEntity == null)
            return BooleanResult.Value(false, LocalizeMessageType.NotFound);

        // Setting the flag to the value it already has returns success without saving, so the
        // timestamp is not touched and no print job is queued.
        if (buzEntity.ReadFlag == cmd.ReadFlag)
        {
            return BooleanResult.Value(true);
        }
        buzEntity.ReadFlag = cmd.ReadFlag;
        buzEntity.UpdateAt = DateUtils.LocalTime;
        buzEntity.MarkNew();
        var result = MessiService.UpdateById(buzEntity, buzId.ToString());
        
        //Printjob
        if(result.Result && !string.IsNullOrWhiteSpace(buzEntity.OrderNo) && buzEntity.MessiType == MessiTypeEnum.CallForService) //note: support CALL_SERVICE only for now
        {
            PrintFacade.AddPrintJob(PrintJobKindEnum.OTHERS, buzEntity.OrderNo, "", true, cmd.MachineID, PrintInvokeTypeEnum.Synchronization);
        }
        
        return result;
        
    }

}
