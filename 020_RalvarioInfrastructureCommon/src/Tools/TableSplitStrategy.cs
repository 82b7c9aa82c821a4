using System;
using System.Text;

namespace Ralvario.Infrastructure.Common.Tools
{
    /// <summary>
    /// Names the physical table of a split logic table: the logic name, "_" and a bucket of
    /// 0..31 taken from a stable hash of the merchant id.
    /// </summary>
    public class TableSplitStrategy
    {
        public static String Table32HashAlgorithm(String logicTableName, String merchantId)
        {
            int hash = 0;
            foreach (byte b in Encoding.UTF8.GetBytes(merchantId ?? ""))
            {
                hash = unchecked(hash * 31 + b);
            }
            return logicTableName + "_" + ((hash & 0x7fffffff) % 32);
        }
    }
}
