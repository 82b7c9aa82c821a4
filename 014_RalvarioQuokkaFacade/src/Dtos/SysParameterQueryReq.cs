/*
 * Requests system parameters by listing which SysParamTypeEnum kinds should be returned.
 */
using System.Collections.Generic;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class SysParameterQueryReq
    {
        /// <summary>
        /// 本次查询状态
        /// </summary>
        public IEnumerable<SysParamTypeEnum> paramTypes { get; set; }

    }
}
