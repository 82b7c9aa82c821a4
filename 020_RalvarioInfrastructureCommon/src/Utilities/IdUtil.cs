using System;

namespace Ralvario.Infrastructure.Common.Utilities
{
    /// <summary>
    /// Snowflake ids: 41 bits of milliseconds since 2020-01-01 UTC, 10 bits of worker id taken
    /// from the machine name, and a 12-bit sequence within the same millisecond.
    /// </summary>
    public class IdUtil
    {
        private static readonly DateTime Epoch = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly long WorkerId = (Environment.MachineName.GetHashCode() & 0x7fffffff) % 1024;
        private static readonly object LockObj = new object();
        private static long lastTimestamp = -1;
        private static long sequence;

        public static long GetNextSnowflakeID()
        {
            lock (LockObj)
            {
                long timestamp = (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
                if (timestamp < lastTimestamp)
                {
                    timestamp = lastTimestamp;
                }
                if (timestamp == lastTimestamp)
                {
                    sequence = (sequence + 1) & 0xfff;
                    if (sequence == 0)
                    {
                        // The sequence of this millisecond is used up: borrow the next one.
                        timestamp = lastTimestamp + 1;
                    }
                }
                else
                {
                    sequence = 0;
                }
                lastTimestamp = timestamp;
                return (timestamp << 22) | (WorkerId << 12) | sequence;
            }
        }
    }
}
