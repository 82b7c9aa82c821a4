/*
 * Writes the current local time, formatted as "yyyy-MM-dd HH:mm:ss", into the system parameter
 * SYNC_QUARTZ_RECORD_PARAMCODE every five minutes, so the stored value shows when the scheduler
 * last ran this job. On the first run it adds the parameter as a string-typed entry; after that it
 * updates the same record by its code. Like the sync jobs, it does nothing until the configuration
 * is initialized and returns at once if another run holds its static lock.
 */
using Ninject;
using Quartz;
using System;
using System.Threading;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Common.Config;

namespace Ralvario.Kangaroo.sync.Facade.core.Job
{
    /// <summary>
    /// 记录最近一次job执行的时间
    /// </summary>
    [DisallowConcurrentExecution]
    public class QuartzActiveRecordJob : IJob
    {
        private static readonly object Lock = new object();

        public Task Execute(IJobExecutionContext context)
        {
            return Task.Run(() =>
            {
                this.DoExecute(context);
            });
        }

        public void DoExecute(IJobExecutionContext context)
        {
            if (!Monitor.TryEnter(Lock))
                return;
            try
            {
                if (!KangarooConfig.Is_Initialized)
                {
                    return;
                }
                LogHelper.Info("job执行记录启动");
                RequestContext.SetValue(KangarooConfig.MerchantId, KangarooConfig.BranchId);
                
                var sysParameterService = StaticUtility.Kernel.Get<Sync.Service.Application.ISysParameterService>();
                // The static lock keeps two runs of this job from both finding no record and both
                // adding one.
                var entity = sysParameterService.GetById("SYNC_QUARTZ_RECORD_PARAMCODE");

                // HH is the 24-hour clock, so a run at five past two in the afternoon is stored
                // with hour 14, not 02.
                var dt = DateUtils.LocalTime.ToString("yyyy-MM-dd HH:mm:ss");
                if (entity == null)
                {
                    var sysParameter = new Sync.Service.Domain.Entity.SysParameter
                    {
                        ParamCode = "SYNC_QUARTZ_RECORD_PARAMCODE",
                        ParamType = Sync.Service.Domain.Enums.SysParamTypeEnum.String,
                        ParamValue = dt,
                    };
                    sysParameterService.Add(sysParameter);
                }
                else
                {
                    // Only ParamValue changes; the existing record's code and type are kept as
                    // they were.
                    entity.ParamValue = dt;
                    sysParameterService.UpdateById(entity, entity.ParamCode);
                }                
            }
            catch (Exception ex)
            {
                LogHelper.Error("job执行记录 error", ex);
            }
            finally
            {
                Monitor.Exit(Lock);
                LogHelper.Info("job执行记录启动 end.");
            }
        }
    }
}
