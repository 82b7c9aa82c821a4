/*
 * Lets a DTO report its system-parameter type and read or replace its list of system parameters.
 */
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    public interface IProfilePartialDTO
    {
        SysParamTypeEnum GetParamType();
        IEnumerable<SysParameterDTO> GetSysParamList();
        void SetSysParamList(IEnumerable<SysParameterDTO> sysParams);
    }
}
