/*
 * Labels a data change as Insert (0), Update (1) or Delete (2).
 */
namespace Ralvario.Infrastructure.Common.DDD
{
    public enum DataOperateType
    {
        Insert = 0,
        Update = 1,
        Delete = 2
    }
}
