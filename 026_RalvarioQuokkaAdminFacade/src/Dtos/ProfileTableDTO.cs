/*
 * Implements the partial-profile contract for table settings under type Profile. GetSysParamList
 * returns null and SetSysParamList ignores its input, so ManuallyEnterTableNumber never passes
 * through parameter lists.
 */
using System.Collections.Generic;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 参数设置--就餐桌 服务端专用
    /// </summary>
    public class ProfileTableDTO : IProfilePartialDTO
    {
        /// <summary>
        /// 手动输入桌号
        /// </summary>
        public bool ManuallyEnterTableNumber { get; set; }

        public SysParamTypeEnum GetParamType()
        {
            return SysParamTypeEnum.Profile;
        }

        public IEnumerable<SysParameterDTO> GetSysParamList()
        {
            return null;
        }

        public void SetSysParamList(IEnumerable<SysParameterDTO> sysParams)
        {
        }
    }
}
