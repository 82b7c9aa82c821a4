using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// 数据库兼容帮助类: SQL 片段按当前数据库类型给出
    /// </summary>
    public class DBCompatibleHelper
    {
        /// <summary>
        /// 空值替换函数名: ISNULL (SqlServer) 或 IFNULL (MySql, Sqlite)
        /// </summary>
        public static string FuncNameOfIsNull()
        {
            return StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer ? "ISNULL" : "IFNULL";
        }

        /// <summary>
        /// 当前时间函数名, 调用方加 "()"
        /// </summary>
        public static string FuncNameOfNowtime()
        {
            switch (StaticConfig.Settings.DatabaseType)
            {
                case DatabaseTypeEnum.SqlServer:
                    return "GETDATE";
                case DatabaseTypeEnum.MySql:
                    return "NOW";
                default:
                    return "datetime";
            }
        }

        /// <summary>
        /// 关键字列名加引号: [Name] (SqlServer) 或 `Name`
        /// </summary>
        public static string ConvertKeyword(string name)
        {
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                return "[" + name + "]";
            return "`" + name + "`";
        }
    }
}
