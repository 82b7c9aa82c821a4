/*
 * Picks the Redis connection string from StaticConfig.Environment: QA gets the QA constant, every
 * other environment, including None, the production one.
 */
using System;

namespace Ralvario.Infrastructure.Common.Config
{
    public class ConstantSelector
    {
        public static string GetRedisConnectionString()
        {
            if(StaticConfig.Environment == RunEnvironmentTypeEnum.QA)
            {
                return SystemConstants.REDIS_CONNECTION_STRING_FOR_QA;
            }
            return SystemConstants.REDIS_CONNECTION_STRING_FOR_PROD;
        }
    }
}
