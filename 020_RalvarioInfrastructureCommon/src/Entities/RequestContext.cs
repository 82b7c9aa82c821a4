/*
 * Holds per-thread request values, such as merchant and branch, in thread-static fields. Branch
 * data is resolved by passing the current thread's merchant and branch to BranchContext. A worker
 * thread sees null until SetValue runs on that thread, so SetValue must come before the Get
 * methods there.
 */
using Ralvario.Infrastructure.Common.Config;

namespace Ralvario.Infrastructure.Common.Entities
{
    public class RequestContext
    {
        /// <summary>
        /// ThreadStatic gives each thread its own copy, so values do not follow work that continues
        /// on another thread, such as an async continuation.
        /// </summary>
        [System.ThreadStatic]
        public static string MerchantId = null;

        [System.ThreadStatic]
        public static string BranchId = null;

        [System.ThreadStatic]
        public static string OpName = null;

        [System.ThreadStatic]
        public static string MachineID = null;

        [System.ThreadStatic]
        public static string AcceptLanguage = null; 

        [System.ThreadStatic]
        public static string ProductCode = null;




        /// <summary>
        /// 设置当前线程的微服务系统上下文环境。用于多线程处理时明确指定服务系统上下文环境以获取缓存数据中的Token.以防随机存取到错误的Token。
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        public static void SetValue(string merchantId, string branchId)
        {
            MerchantId = merchantId;
            BranchId = branchId;
        }

        /// <summary>
        /// 清除当前上下文环境信息。
        /// </summary>
        public static void ClearValue()
        {
            // Only merchant and branch are reset; OpName, MachineID, AcceptLanguage and
            // ProductCode keep their values on this thread.
            MerchantId = null;
            BranchId = null;
        }

        public static string GetCurrentSystemToken()
        { 
            return BranchContext.GetSystemToken(MerchantId, BranchId);
        }

        public static string GetCurrentBranchZoneId()
        {
            return BranchContext.GetBranchZoneId(MerchantId, BranchId);
        }

        public static string GetBranchCurrency()
        {
            return BranchContext.GetBranchCurrency(MerchantId, BranchId);
        }

        public static BranchContext GetBranchContext()
        {
            return BranchContext.GetBranchContext(MerchantId, BranchId);
        }
    }
}
