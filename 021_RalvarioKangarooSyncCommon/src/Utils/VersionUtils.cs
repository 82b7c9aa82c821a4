/*
 * Reports the version of the assembly containing VersionUtils as a dotted string.
 */
using System;

namespace Ralvario.Kangaroo.Sync.Common.Utils
{
    public class VersionUtils
    {
        public static string GetVersion()
        {
            return typeof(VersionUtils).Assembly.GetName().Version.ToString();
        }
    }
}
