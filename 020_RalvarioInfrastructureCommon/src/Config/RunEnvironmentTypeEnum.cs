/*
 * Names the environment a deployment runs in: QA for testing, Production, or Gray for a gray
 * (partial) release; None, value 0, means unset.
 */
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Infrastructure.Common.Config
{
    public enum RunEnvironmentTypeEnum
    {
        None = 0,
        /// <summary>
        /// 测试
        /// </summary>
        QA = 1,

        /// <summary>
        /// 生产
        /// </summary>
        Production = 2,

        /// <summary>
        /// 灰度
        /// </summary>
        Gray = 3
    }
}
