namespace Ralvario.Quokka.DataModel.Data
{
    /// <summary>
    /// 系统参数数据类型
    /// </summary>
    public enum SysParamDataTypeEnum
    {
        /// <summary>
        /// 字符串
        /// </summary>
        String = 0,
        /// <summary>
        /// 整数
        /// </summary>
        Integer = 1,
        /// <summary>
        /// 小数
        /// </summary>
        Decimal = 2,
        /// <summary>
        /// Boolean
        /// </summary>
        Boolean = 3
    }
}
