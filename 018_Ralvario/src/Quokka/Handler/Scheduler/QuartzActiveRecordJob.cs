/*
 * Writes the current local time into the system parameter QUARTZ_ACTIVE_RECORD on every run. It
 * inserts the row the first time and updates it on later runs, so the parameter holds the time of
 * the most recent run of this job.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Handler.Scheduler
{
    [DisallowConcurrentExecution]
    public class QuartzActiveRecordJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.Both;
        public static object _lockObj = new object();

        public override void DoExecute(System.Threading.CancellationToken cancellationToken)
        {
            var sysParameterService = StaticUtility.Kernel.Get<ISysParameterService>();
            // The parameter code is used as the ID both for this lookup and for the update below,
            // so it acts as the row's key.
            var record = sysParameterService.GetById("QUARTZ_ACTIVE_RECORD");

            // Uses 24-hour HH, so 3:05:09 PM local time is stored with 15:05:09 after the
            // year-month-day date.
            var nowTimeStr = DateUtils.LocalTime.ToString("yyyy-MM-dd HH:mm:ss");
            // With no existing row, a new SysCommon parameter is added; otherwise only ParamValue
            // changes and the rest of the record is kept.
            if (record == null)
            {
                var newParam = new SysParameter
                {
                    ParamCode = "QUARTZ_ACTIVE_RECORD",
                    ParamType = SysParamTypeEnum.SysCommon,
                    ParamValue = nowTimeStr,
                };

                sysParameterService.Add(newParam);
            }
            else
            {
                record.ParamValue = nowTimeStr;
                sysParameterService.UpdateById(record, record.ParamCode);
            }
        }


        public override JobRunModelEnum GetJobRunModel()
        {
            return JobRunModel;
        }

        public override object GetLockObject()
        {
            return _lockObj;
        }


        public override string GetRelateProductCode()
        {
            return null;
        }
    }
}
