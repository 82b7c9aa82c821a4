using System;
using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    /// <summary>
    /// 初始化数据仓储
    /// </summary>
    public interface ISyncInitialDataRepository
    {
        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="sql"></param>
        void ExcuteSql(string sql);

        /// <summary>
        /// 创建同步表
        /// </summary>
        void CreateInitTable();
        /// <summary>
        /// 创建主键
        /// </summary>
        /// <param name="tableName"></param>
        void CreateTableKey(string tableName);

        /// <summary>
        /// 清除触发器
        /// </summary>
        /// <param name="tableName"></param>
        void RemoveTrigger(string tableName);

        /// <summary>
        /// 创建触发器
        /// </summary>
        /// <param name="tableName"></param>
        void CreateTrigger(string tableName);

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="tableName"></param>
        void InitData(string tableName);

        /// <summary>
        /// 判断表是否存在
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        bool IsTableExist(string tableName);

        /// <summary>
        /// 判断数据库中是否存在列
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="colunmName"></param>
        /// <returns></returns>
        bool IsColumnExist(string tableName, string colunmName);

        /// <summary>
        /// 验证连接
        /// </summary>
        /// <returns></returns>
        bool ValidateConnection();

        /// <summary>
        /// 获取数据库名称
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> AllDBName();

        /// <summary>
        /// 检测是否已初始化
        /// </summary>
        /// <returns></returns>
        bool CheckIsInitialized();

        /// <summary>
        /// 清除表
        /// </summary>
        /// <param name="tableName"></param>
        void TruncateTable(string tableName);

        /// <summary>
        /// 表是否有同步触发器
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        bool HasSyncTrigger(string tableName);

        /// <summary>
        /// 在SQLite独占初始化事务中执行(其他库直接执行)
        /// </summary>
        /// <param name="action"></param>
        void RunUnderSqliteInitSync(Action action);

        /// <summary>
        /// DDL后清除SQLite连接池
        /// </summary>
        void ClearSqlitePoolsAfterDdl();
    }
}
