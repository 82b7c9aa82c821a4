namespace Ralvario.Quokka.DataModel.Data
{
    /// <summary>
    /// Flat form of a system parameter; ParamType places it in one of the categories of
    /// SysParamTypeEnum.
    /// </summary>
    public class SysParameterSimpleDTO
    {
        /// <summary>
        /// 参数名
        /// </summary>
        public string ParamCode { get; set; }

        /// <summary>
        /// 参数值
        /// </summary>
        public string ParamValue { get; set; }

        /// <summary>
        /// 参数值Ex
        /// </summary>
        public string ParamValueEx { get; set; }

        /// <summary>
        /// 参数分类
        /// </summary>
        public SysParamTypeEnum ParamType { get; set; }
    }
}
