namespace Ralvario.Quokka.DataModel.Data
{
    /// <summary>
    /// 充值范围类型
    /// </summary>
    public enum ChargeScopeModelEnum
    {
        /// <summary>
        /// 通用
        /// </summary>
        Universal = 0,
        /// <summary>
        /// 按周
        /// </summary>
        Week = 1,
        /// <summary>
        /// 按特殊日期
        /// </summary>
        SpecialDate = 2
    }
}
