/*
 * Marks a record's mode: NEW (0), UPDATE (1) or BROWSER (2).
 */
namespace Ralvario.Infrastructure.Common.Entities
{
    public enum OpState
    {
        NEW = 0,
        UPDATE = 1,
        BROWSER = 2
    }
}
