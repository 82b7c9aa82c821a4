/*
 * Collects shared constants: monitor endpoints per environment, Redis connection strings,
 * monitoring intervals, HTTP header names, entity cache lifetime, money rounding mode and a set of
 * string response codes.
 */
using System;

namespace Ralvario.Infrastructure.Common.Config
{
    public class SystemConstants
    {
        public const string MONITOR_URL_FOR_QA = "https://qa.monitor.example";
        public const string MONITOR_URL_FOR_PROD = "https://api.monitor.example";
        public const string MONITOR_URL_FOR_RALNETEC_PROD = "https://api.partner.example";
        public const string MONITOR_URL_FOR_GRAY = "https://gray.monitor.example";

        /// <summary>
        /// ConstantSelector returns the QA string only in the QA environment and the production
        /// string otherwise.
        /// </summary>
        public const string REDIS_CONNECTION_STRING_FOR_QA = "qa.redis.example:6379,abortConnect=false";
        public const string REDIS_CONNECTION_STRING_FOR_PROD = "spring.redis.host=prod.redis.example:6379,abortConnect=false";

        /// <summary>
        /// The three interval constants are in minutes.
        /// </summary>
        public const int UPGRADE_MONITOR_INTERVAL_MINUTE = 10;

        public const int NETWORK_MONITOR_INTERVAL_MINUTE = 5;

        public const int INSTALLER_STARTUP_INTERVAL_MINUTE = 30;

        /// <summary>
        /// Merchant Field name
        /// </summary>
        public const string MERCHNAT_FIELD_NAME = "TMerchantId";

        /// <summary>
        /// Branch field name
        /// </summary>
        public const string BRANCH_FIELD_NAME = "TBranchId";



        public const string WHITE_CLIENT_UNIQUE_ID = "YOUR_WHITE_CLIENT_UNIQUE_ID";
        

        /// <summary>
        /// Header names for the request token, timestamp, system code, signature, merchant and
        /// branch.
        /// </summary>
        public const string HEADER_NAME_TOKEN = "Token";
        public const string HEADER_NAME_TIMESTAMP = "Timestamp";
        public const string HEADER_SYSCTEMCODE = "SystemCode";

        public const string HEADER_SIGN = "Sign";

        public const string HEADER_MERCHANTID = "MerchantId";
        public const string HEADER_BRANCHEID = "BranchId";

        /// <summary>
        /// 240 minutes, four hours; BaseService uses it for the entity list cache and its change
        /// events.
        /// </summary>
        public const int ENTITY_CACHE_MINUTES = 60 * 4;


        public const string LICENSE_RSA_PRIVATE_KEY =
            "YOUR_LICENSE_RSA_PRIVATE_KEY";

        /// <summary>
        /// AwayFromZero rounds 2.5 to 3 and -2.5 to -3, where the default banker's rounding would
        /// give 2 and -2.
        /// </summary>
        public static readonly MidpointRounding MONEY_MIDPOINT_ROUNDING = MidpointRounding.AwayFromZero;

    }

    /// <summary>
    /// 自定义状态码
    /// </summary>
    public class RalvarioHttpStatusCode
    {
        /// <summary>
        /// 成功返回码
        /// </summary>
        public const string OK = "1000";
        //请求失败
        public const string FAIL = "1001";
        //服务器内部错误返回码
        public const string Error = "1002";
        /// <summary>
        /// Like 1401, the codes 1404 and 1409 put a 1 before the matching HTTP status number; all
        /// codes are strings, so compare them as text.
        /// </summary>
        public const string Unauthorized = "1401";
        //未找到
        public const string NOT_FOUND = "1404";
        //冲突
        public const string CONFLICT = "1409";
        //图片资源
        public const string IMAGE_FLAG = "1010";
        //Html代码
        public const string HTML_FLAG = "1011";
        /// <summary>
        /// 更新菜单数据
        /// </summary>
        public const string MENU_UPDATING = "1500";
        /// <summary>
        /// 更新配置数据
        /// </summary>
        public const string CONFIG_UPDATING = "1501";
    }
}
