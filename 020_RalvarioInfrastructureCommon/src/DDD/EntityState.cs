namespace Ralvario.Infrastructure.Common.DDD
{
    /// <summary>
    /// Clean is 0, the value of an unset field.
    /// </summary>
    public enum EntityState
    {
        Clean = 0,

        /// <summary>
        /// 新创建的对象，还未持久化
        /// </summary>
        New = 1,

        /// <summary>
        /// 修改的对象，还未持久化
        /// </summary>
        Dirty = 2,

        /// <summary>
        /// 被标记为删除，但是还未持久化
        /// </summary>
        Removed = 3
    }
}
