namespace Ralvario.Quokka.DataModel.Data
{
    using System.Collections.Generic;

    /// <summary>
    /// 根据分类获取系统参数
    /// </summary>
    public class SysParameterTypeDTO
    {
        /// <summary>
        /// 参数分类
        /// </summary>
        public SysParamTypeEnum ParamType { get; set; }

        /// <summary>
        /// 参数集
        /// </summary>
        public IList<SysParameterDTO> Parameters { get; set; }
    }
}
