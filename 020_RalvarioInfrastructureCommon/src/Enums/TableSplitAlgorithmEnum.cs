namespace Ralvario.Infrastructure.Common.Enums
{
    /// <summary>
    /// Hash32's numeric value equals its maximum table count, 32.
    /// </summary>
    public enum TableSplitAlgorithmEnum
    {
        None = 0,

        /// <summary>
        /// Time-based splits named by the order entities; DdEntityHelper keeps their table names.
        /// </summary>
        Month = 1,
        MonthYY = 2,
        ONE_DAY_ONE_TABLE = 3,

        /// <summary>
        /// 采用hash进行分表，最大分表数为32
        /// </summary>
        Hash32 = 32
    }

}
