using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    /// <summary>
    /// Low-level database setup operations for initial tables, keys, triggers and data.
    /// </summary>
    public interface IInitialDataRepository
    {
        /// <summary>
        /// Runs raw SQL as given; the caller is responsible for its content.
        /// </summary>
        void ExcuteSql(string sql);

        /// <summary>
        /// 创建系统使用表
        /// </summary>
        void CreateInitTable();

        /// <summary>
        /// 创建表索引
        /// </summary>
        /// <param name="tableName"></param>
        void CreateTableKey(string tableName);

        /// <summary>
        /// 删除表触发器
        /// </summary>
        /// <param name="tableName"></param>
        void RemoveTrigger(string tableName);

        /// <summary>
        /// 创建表触发器
        /// </summary>
        /// <param name="tableName"></param>
        void CreateTrigger(string tableName);

        /// <summary>
        /// 初始化表数据
        /// </summary>
        /// <param name="tableName"></param>
        void InitData(string tableName);

        /// <summary>
        /// Lets setup steps check for a table before creating or changing it.
        /// </summary>
        bool IsTableExist(string tableName);

        /// <summary>
        /// Lets setup steps check for a column before changing the table.
        /// </summary>
        bool IsColumnExist(string tableName, string colunmName);

        bool ValidateConnection();

        IEnumerable<string> AllDBName();

        /// <summary>
        /// Reports whether initial setup has already been done.
        /// </summary>
        bool CheckIsInitialized();


        void TruncateTable(string tableName);
    }
}
