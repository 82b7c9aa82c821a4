using System;

namespace Ralvario.Infrastructure.Common.Tools
{
    /// <summary>
    /// Converts a merchant or branch id to the code stored in the TMerchantId and TBranchId
    /// columns and back. The code is the id's text without surrounding blanks.
    /// </summary>
    public class MerchantCodeConvert
    {
        public static String ConvertToCode(String id)
        {
            return id?.Trim();
        }

        public static String ConvertToId(String code)
        {
            return code?.Trim();
        }
    }
}
