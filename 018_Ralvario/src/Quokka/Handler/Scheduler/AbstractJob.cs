using Quartz;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Utils;

namespace Ralvario.Quokka.Handler.Scheduler
{
    /// <summary>
    /// Base of the scheduled jobs. A firing is skipped until the host config is loaded, when the
    /// deployment does not allow the job's run model, or while an earlier run still holds the job's
    /// lock. A branch related job runs DoExecute once per branch, on up to GetMaxThreads threads,
    /// with that branch and the job's product code in RequestContext; any other job runs it once.
    /// Exceptions are logged, so one failed run does not stop later firings.
    /// </summary>
    public abstract class AbstractJob : IJob
    {
        public abstract object GetLockObject();

        public abstract JobRunModelEnum GetJobRunModel();

        public abstract string GetRelateProductCode();

        public abstract void DoExecute(CancellationToken cancellationToken);

        public virtual bool IsBranchRelated()
        {
            return true;
        }

        public virtual int GetMaxThreads()
        {
            return 1;
        }

        public virtual IEnumerable<BranchContext> ListBranchContexts()
        {
            return BranchContext.BranchDictionary.Values.ToList();
        }

        public Task Execute(IJobExecutionContext context)
        {
            var jobName = GetType().Name;
            if (!QuokkaStaticConfig.ConfigIsInitialized() || !JobRunModelRule.AllowDeploy(GetJobRunModel()))
            {
                return Task.CompletedTask;
            }
            var lockObj = GetLockObject();
            if (!Monitor.TryEnter(lockObj))
            {
                LogHelper.Info($"{jobName} is still running, skip");
                return Task.CompletedTask;
            }
            JobHeartbeatRegistry.MarkStart(jobName);
            try
            {
                if (!IsBranchRelated())
                {
                    Run(new JobThreadContext { MerchantId = RequestContext.MerchantId, BranchId = RequestContext.BranchId, cancelToken = context.CancellationToken });
                    return Task.CompletedTask;
                }
                var branches = ListBranchContexts() ?? Enumerable.Empty<BranchContext>();
                // On the cloud a LocalFirst job leaves branches that run a local server to that server.
                if (GetJobRunModel() == JobRunModelEnum.LocalFirst && QuokkaStaticConfig.DeployType == DeployTypeEnum.Cloud)
                {
                    branches = branches.Where(x => x.SysDeployModel != SysDeployModelEnum.LocalServerNormal);
                }
                var options = new ParallelOptions { MaxDegreeOfParallelism = System.Math.Max(1, GetMaxThreads()) };
                Parallel.ForEach(branches.ToList(), options, branch =>
                    Run(new JobThreadContext { MerchantId = branch.MerId, BranchId = branch.BranId, cancelToken = context.CancellationToken }));
            }
            finally
            {
                JobHeartbeatRegistry.MarkFinish(jobName);
                Monitor.Exit(lockObj);
            }
            return Task.CompletedTask;
        }

        private void Run(JobThreadContext threadContext)
        {
            if (threadContext.cancelToken.IsCancellationRequested)
            {
                return;
            }
            var oldMerchantId = RequestContext.MerchantId;
            var oldBranchId = RequestContext.BranchId;
            var oldProductCode = RequestContext.ProductCode;
            RequestContext.SetValue(threadContext.MerchantId, threadContext.BranchId);
            RequestContext.ProductCode = GetRelateProductCode();
            try
            {
                DoExecute(threadContext.cancelToken);
            }
            catch (System.Exception ex)
            {
                LogHelper.Error($"{GetType().Name} Job run error, merchant {threadContext.MerchantId} branch {threadContext.BranchId}:", ex);
            }
            finally
            {
                RequestContext.SetValue(oldMerchantId, oldBranchId);
                RequestContext.ProductCode = oldProductCode;
            }
        }
    }
}
