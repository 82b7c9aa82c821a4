/*
 * Declares system-parameter operations: cached reads of one parameter and of the supported
 * languages, listings by one or several parameter types, bulk updates from grouped or flat DTOs, a
 * language-settings refresh, and an initial-data check.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Application;

public   interface  ISysParameterService : IBaseService<SysParameter>
{
    /// <summary>
    /// Fetches language parameters from the cache.
    /// </summary>
    /// <returns></returns>
    IList<SysParameter> ListSupportLanguageParameters();

    SysParameter? GetFromCache(string paramCode, SysParamTypeEnum paramType);
    IEnumerable<SysParameter> ListByParamType(SysParamTypeEnum paramType);

    void RefreshLangSettings(bool reset);

    void UpdateParams(SysParameterTypeDTO parameters);
    /// <summary>
    /// Overload of UpdateParams that takes a flat list of parameter DTOs instead of one
    /// type-grouped DTO.
    /// </summary>
    void UpdateParams(IEnumerable<SysParameterDTO> sysParameters);

    IEnumerable<SysParameter> ListByParamTypes(IEnumerable<SysParamTypeEnum> paramTypes);
 
    bool CheckInitialData();

    SysParameter? MemberBackImageParameters(SysParamTypeEnum type);
}
