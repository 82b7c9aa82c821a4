/*
 * Wraps a System.Transactions TransactionScope so callers can group database work into one
 * transaction, except when the configured database is Sqlite, where every member returns at once
 * and nothing is enlisted. Callers create it in a using block and call Complete before it is
 * disposed; disposing without Complete rolls the transaction back.
 */
using System;
using System.Transactions;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Infrastructure.Common.DDD
{
    /// <summary>
    /// 工作单元类型
    /// </summary>
    public class UnitOfWork : IDisposable
    {

        /// <summary>
        /// Stays null under Sqlite.
        /// </summary>
        private TransactionScope scope = null;

        /// <summary>
        /// 缺省工作单元构造函数
        /// </summary>
        public UnitOfWork()
        {
            // StaticConfig.Settings must be set before construction; it is read again in Dispose
            // and Complete.
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                return;
            }
            this.scope = new TransactionScope();
        }

        /// <summary>
        /// IsolationLevel here is the System.Transactions enum, applied through TransactionOptions.
        /// </summary>
        public UnitOfWork(TransactionScopeOption transactionScopeOption, IsolationLevel isolationLevel)
        {
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                return;
            }
            TransactionOptions transactionOptions = new TransactionOptions();
            transactionOptions.IsolationLevel = isolationLevel;

            this.scope = new TransactionScope(transactionScopeOption, transactionOptions);


        }

        public UnitOfWork(TransactionScopeOption transactionScopeOption)
        {
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                return;
            }
            this.scope = new TransactionScope(transactionScopeOption);


        }


        public void Dispose()
        {
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                return;
            }

            this.scope.Dispose();
        }

        public void Complete()
        {
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                return;
            }
            this.scope.Complete();
        }
    }
}
