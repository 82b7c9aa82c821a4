/*
 * Sends a member point change to the point service for the current merchant and branch. A failure
 * is reported through the returned BooleanResult, which carries the success flag and message,
 * instead of an exception.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Facade.Request;

namespace Ralvario.Quokka.Facade.Crm;

public class PointFacade
{
    [Inject] public IPointService PointService { get; set; }

    public BooleanResult AddMemberPointActivity(MemberPointActivityReq pointActivityReq)
    {
        var cmd = EntityUtils.Mapper<MemberPointActivityReq, MemberPointActivityCommand>(pointActivityReq);
        cmd.branchId = RequestContext.BranchId;
        // The activity time comes from the caller's request, not from server time.
        cmd.activityTime = DateUtils.ConvertDateTimeToLong(pointActivityReq.ActivityTime);
        var resp = PointService.ChangeMemberPoint(RequestContext.MerchantId, pointActivityReq.CustomerId, cmd);
        if (!resp.isSuccess())
        {
            // The failure is only logged. Callers must check the returned result, because nothing
            // is thrown.
            LogHelper.Info($"Member point activity fail. Error-code:{resp.Code},Error-msg:{resp.Message}");
        }
        return BooleanResult.Value(resp.isSuccess(),resp.Message);
    }
}
