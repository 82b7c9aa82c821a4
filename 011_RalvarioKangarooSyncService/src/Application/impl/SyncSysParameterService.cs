/*
 * Provides the application service for system parameters on top of BaseService, reaching its
 * repository through GetRepository. It adds a listing by parameter type and a bulk write that
 * updates or inserts each parameter by its code.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;
 
using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Service.Application.impl
{
    /// <summary>
    /// 系统配置应用服务
    /// </summary>
    public class SyncSysParameterService : BaseService<SysParameter, ISyncSysParameterRepository>, ISyncSysParameterService
    {
        /// <summary>
        /// 根据类型返回数据
        /// </summary>
        /// <param name="paramType"></param>
        /// <returns></returns>
        public IEnumerable<SysParameter> ListByParamType(SysParamTypeEnum paramType)
        {
            return GetRepository().ListByParamType(paramType);
        }

        /// <summary>
        /// 更新参数
        /// </summary>
        /// <param name="parameters"></param>
        public void UpdateParams(IEnumerable<SysParameter> parameters)
        {
            foreach (var item in parameters)
            {
                // Parameters are matched by ParamCode. An existing row takes the incoming simple
                // properties and is saved under its own code, while an unknown code is added as it
                // came in.
                var p = GetRepository().GetById(item.ParamCode);
                if (p != null)
                {
                    EntityUtils.CopySimplePropeties(item,p);
                    GetRepository().UpdateById(p,p.ParamCode);
                }
                else
                {
                    GetRepository().Add(item);
                }
             }
        }

    }
}
