/*
 * Decides whether a job's run model fits the current deployment: Cloud jobs need the Cloud deploy
 * type, OnlyLocal jobs need Merchant, and every other run model is allowed.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Handler.Scheduler;

public class JobRunModelRule
{
    public static bool AllowDeploy(JobRunModelEnum jobRunModel)
    {
        if (jobRunModel == JobRunModelEnum.Cloud && QuokkaStaticConfig.DeployType != DeployTypeEnum.Cloud)
        {
            return false;
        }

        if (jobRunModel == JobRunModelEnum.OnlyLocal && QuokkaStaticConfig.DeployType != DeployTypeEnum.Merchant)
        {
            return false;
        }

        return true;
    }
}
