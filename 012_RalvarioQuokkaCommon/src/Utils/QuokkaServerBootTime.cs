/*
 * Stores the process start time in UTC and answers whether a given number of minutes has not yet
 * passed since then.
 */
using System;

namespace Ralvario.Quokka.Common.Utils
{
    /// <summary>
    /// 记录服务进程启动时间（UTC），用于判断当前是否处于启动后的若干分钟内。
    /// </summary>
    public static class QuokkaServerBootTime
    {
        /// <summary>
        /// Set when the type is first used; RecordBoot resets it to the time of that call.
        /// </summary>
        public static DateTime UtcBootAt { get; private set; } = DateTime.UtcNow;

        public static void RecordBoot()
        {
            UtcBootAt = DateTime.UtcNow;
        }

        public static bool IsWithinMinutesAfterBoot(int minutes)
        {
            // The comparison is strict, so with minutes 5 this is true at 4.9 minutes and false at
            // 5.0.
            return (DateTime.UtcNow - UtcBootAt).TotalMinutes < minutes;
        }
    }
}
