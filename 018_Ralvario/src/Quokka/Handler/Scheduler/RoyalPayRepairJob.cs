/*
 * Quartz job that re-queries unresolved Royal payment activities across all merchants. Each run
 * lists repairable activities from the last day, leaving out the last two minutes. For each
 * activity it sets the shared RequestContext from the merchant and branch, or the default org
 * setting, then sends a checkout or refund query by the sign of the amount. It clears the context
 * after each activity.
 */
using Ninject;
using Quartz;
using System.Threading;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;    
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Settings;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Handler.Scheduler;

namespace Ralvario.Quokka.Handler.Scheduler
{
    [DisallowConcurrentExecution]
    public class RoyalPayRepairJob:AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        public static object _lockObj = new object();
        public override void DoExecute(CancellationToken cancellationToken)
        {
            //RoyalWallet
            RoyalPayRepair();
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

        /// <summary>
        /// Royal业务修正
        /// 
        /// 问题类型
        /// 1.支付付款请求失败
        /// 2.支付退款请求失败
        /// 3.退款会回退支付请求
        /// </summary>
        private void RoyalPayRepair()
        {
            var time = DateUtils.LocalTime;
            var lastTime = time.AddMinutes(-2);//2分钟不修复

            // A run at 09:00 covers activities from 09:00 the previous day up to 08:58.
            var earlyTime = time.AddDays(-1);

            var _paymentFacade = StaticUtility.Kernel.Get<ChannelPaymentFacade>();
            var activities = _paymentFacade.ListAllMerchantRepairRoyalPaymentActivity(earlyTime, lastTime);
            foreach (ChannelPaymentActivity activity in activities)
            {
                if(!string.IsNullOrWhiteSpace(activity.MerchantId) && !string.IsNullOrWhiteSpace(activity.BranchId))
                {
                    RequestContext.SetValue(activity.MerchantId, activity.BranchId);
                }
                else
                {
                    OrgSettingManager.InitDefaultOrgSetting();
                }

                //修复
                if (activity.Amount > 0)
                {
                    _paymentFacade.CheckOutQuery(activity.OrderNo, activity.OrderVersion, activity.Channel);
                }
                else
                {
                    _paymentFacade.RoyalRefundQuery(activity);
                }
                // Cleared per activity so the next one does not start with this merchant and
                // branch.
                RequestContext.ClearValue();
            }
        }

        public override string GetRelateProductCode()
        {
            return null;
         
        }
    }
}
