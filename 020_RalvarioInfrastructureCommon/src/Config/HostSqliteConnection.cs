/*
 * Wraps a SQLiteConnection so the pool can reuse it: most members pass straight through, but
 * Dispose only marks the wrapper free and records the release time, leaving the real connection
 * open for the next borrower. Kill is what actually closes and disposes the underlying connection.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace Ralvario.Infrastructure.Common.Config
{
    public class HostSqliteConnection : IDbConnection
    {
        IDbConnection connection;


        DateTime createAt;

        /// <summary>
        /// Set at construction and on every Dispose; the pool's refresh compares it with its idle
        /// cutoff.
        /// </summary>
        DateTime lastReaseAt;

        public DateTime CteateTime
        {
            get
            {
                return createAt;
            }
        }

        public DateTime LastReaseTime
        {
            get
            {
                return lastReaseAt;
            }
        }
        /// <summary>
        /// Set by the pool when handing the connection out or by BeginUse, and cleared by Dispose.
        /// </summary>
        public bool InUse
        {
            get;
            set;
        }
        public string ConnectionString
        {
            get
            {
                return connection.ConnectionString;
            }

            set
            {
                connection.ConnectionString = value;
            }
        }

        public int ConnectionTimeout
        {
            get
            {
                return connection.ConnectionTimeout;
            }
        }

        public string Database
        {
            get
            {
                return connection.Database;
            }
        }

        public ConnectionState State
        {
            get
            {
                return connection.State;
            }
        }

        public int connectionIndex {get;set;}

        public HostSqliteConnection(string connectionString)
        {
            connection = new SQLiteConnection(connectionString);
            createAt = DateTime.Now;
            lastReaseAt = DateTime.Now;
        }
        public IDbTransaction BeginTransaction()
        {
            return connection.BeginTransaction();
        }

        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            return connection.BeginTransaction(il);
        }

        public void ChangeDatabase(string databaseName)
        {
            connection.ChangeDatabase(databaseName);
        }

        public void Close()
        {
            connection.Close();
        }

        public IDbCommand CreateCommand()
        {
            return connection.CreateCommand();
        }

        /// <summary>
        /// A using block around a pooled connection therefore returns it to the pool without
        /// closing it.
        /// </summary>
        public void Dispose()
        {
            this.InUse = false;
            lastReaseAt = DateTime.Now;
        }

        /// <summary>
        /// Skips Open on an already open connection, since a reused pooled connection usually stays
        /// open from its previous use.
        /// </summary>
        public void Open()
        {
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
        }

        public void BeginUse()
        {
            this.InUse = true;
        }

        /// <summary>
        /// The pool calls this when stopping and when replacing idle connections.
        /// </summary>
        public void Kill()
        {
            connection.Close();
            connection.Dispose();
        }
    }
}
