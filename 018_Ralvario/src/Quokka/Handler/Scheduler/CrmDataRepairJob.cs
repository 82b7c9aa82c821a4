/*
 * Quartz job that retries pushing checkouts to CRM for orders, across all merchants, whose points
 * are still not uploaded. For each order it sets the shared RequestContext to the order's merchant
 * and branch, or initialises the default org setting, then calls SyncCrmCheckOut and clears the
 * context. DisallowConcurrentExecution stops Quartz running two instances at once.
 */
using Ninject;
using Quartz;
using System.Threading;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Settings;
using Ralvario.Quokka.Order.Service.Domain.VO;
using Ralvario.Quokka.Handler.Scheduler;

namespace Ralvario.Quokka.Handler.Scheduler
{
    [DisallowConcurrentExecution]
    public class CrmDataRepairJob:AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        public static object _lockObj = new object();
        public override void DoExecute(CancellationToken cancellationToken)
        {
            //未上传结账业绩或回滚了结账的订单重新上传业绩
            AsynchronousPushCrmOrder();
        }

        public override object GetLockObject()
        {
            return _lockObj;
        }

        public override JobRunModelEnum GetJobRunModel()
        {
            return JobRunModel;
        }

        public override bool IsBranchRelated()
        {
            return false;
        }

        private void AsynchronousPushCrmOrder()
        {
            //一直推送结账到CRM失败的订单
            var facade = StaticUtility.Kernel.Get<CheckOutForCrmFacade>();
            //查询两天前和条转10分之钱的，订单不修复，觉得价比较大
            var earlyTime = DateUtils.LocalTime.AddDays(-2);
            // The window skips orders older than two days and those from the last ten minutes; a
            // run at 12:00 covers 12:00 two days earlier up to 11:50 today.
            var lastTime = DateUtils.LocalTime.AddMinutes(-10);

            var merOrderNos = facade.ListAllMerchantNotPointsUploadedOrderNo(earlyTime, lastTime);
            foreach (MerOrderNoVO merOrder in merOrderNos)
            {
                // Both ids must be non-blank to scope the sync to that merchant and branch;
                // otherwise the default org setting is initialised instead.
                if(!string.IsNullOrWhiteSpace(merOrder.MerchantId)&& !string.IsNullOrWhiteSpace(merOrder.BranchId))
                {
                    RequestContext.SetValue(merOrder.MerchantId, merOrder.BranchId);
                }
                else
                {
                    OrgSettingManager.InitDefaultOrgSetting();
                }
                facade.SyncCrmCheckOut(merOrder.OrderNo);
                // Cleared after each order so the next order does not inherit this one's merchant
                // and branch.
                RequestContext.ClearValue();
            }
        }

        public override string GetRelateProductCode()
        {
            return null;
           
        }
    }
}
