/*
 * Maps a row of the SequenceID table and carries the block of ids reserved from that row.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Infrastructure.Platform.Service.Sequence
{
    [TableName("SequenceID")]
    public class Sequence : AbstractBaseEntity
    {

        [ParentIdField]
        public string SequenceId { set; get; }
        [IdField]
        public string ItemCode { get; set; }
        public long NowNumber { get; set; }
        public int CacheStep { get; set; }
        //当前缓存步长
        public int CurrentSetp { get; set; }

        private readonly object _stepLock = new object();


        public long GetNextId()
        {
            lock (_stepLock)
            {
                // With NowNumber 100 and CacheStep 5, calls return 101 through 105 and then 0,
                // which marks the block as used up. The lock stops concurrent callers from taking
                // the same id.
                if (CurrentSetp >= CacheStep)
                    return 0;
                CurrentSetp++;
                return NowNumber + CurrentSetp;
            }
        }
    }
}
