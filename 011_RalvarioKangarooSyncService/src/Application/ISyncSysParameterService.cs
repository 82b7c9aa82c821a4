using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Service.Application
{
    /// <summary>
    /// 系统配置应用服务
    /// </summary>
    public interface ISyncSysParameterService : IBaseService<SysParameter>
    {
        /// <summary>
        /// 根据类型返回数据
        /// </summary>
        /// <param name="paramType"></param>
        /// <returns></returns>
        IEnumerable<SysParameter> ListByParamType(SysParamTypeEnum paramType);

        /// <summary>
        /// 更新参数
        /// </summary>
        /// <param name="parameters"></param>
        void UpdateParams(IEnumerable<SysParameter> parameters);

    }
}
