/*
 * Extends IBaseRepository for SysParameter with a listing by SysParamTypeEnum, plus the same
 * replaceAll and RemoveAll pair that IProfileRepository declares.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Domain.Repository
{
    public interface ISysParameterRepository : IBaseRepository<SysParameter>
    {
        IEnumerable<SysParameter> ListByParamType(SysParamTypeEnum paramType);

        void replaceAll(List<SysParameter> sysParameters);

        void RemoveAll();
    }
}
