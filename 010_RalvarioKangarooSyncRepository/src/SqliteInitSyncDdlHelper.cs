using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading;
using Dapper;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Kangaroo.Sync.Repository
{
    internal static class SqliteInitSyncDdlHelper
    {
        private static readonly object Gate = new object();
        private static MethodInfo _clearAllPoolsMethod;

        [ThreadStatic]
        private static IDbConnection _scopeConnection;

        private static int _busyFlag;
        private static long _poolEpoch;

        public static bool IsBusy
        {
            get { return Volatile.Read(ref _busyFlag) == 1; }
        }

        public static void RunUnderInitSync(Action action)
        {
            if (StaticConfig.Settings.DatabaseType != DatabaseTypeEnum.Sqlite)
            {
                action();
                return;
            }

            lock (Gate)
            {
                // The flag is raised inside the lock and cleared in the outer finally, so IsBusy
                // is true for the whole scope, including the pool invalidation that follows the
                // action.
                Interlocked.Exchange(ref _busyFlag, 1);

                var originalConnectionString = StaticConfig.Settings.ConnectionString;
                try
                {
                    // Switching the shared connection string to the unpooled form first means any
                    // connection opened during the action, on any thread, bypasses pooling.
                    StaticConfig.Settings.ConnectionString = ToInitSyncConnectionString(originalConnectionString);

                    // Flush any open pools left over from the normal runtime connection.
                    ClearSqlitePools();

                    using (var conn = OpenConnection())
                    {
                        // The scope connection is thread-static, so only code on this thread sees
                        // it; ExecuteSql and QuerySql reuse it instead of opening a second
                        // connection while the lock is held.
                        _scopeConnection = conn;
                        try
                        {
                            action();
                        }
                        finally
                        {
                            _scopeConnection = null;
                        }
                    }
                }
                finally
                {
                    // Flush the init-sync DDL connection pool before restoring the
                    // pooled connection string. Without this, the normal client may
                    // receive a DbConnection that reflected an older DDL schema
                    // snapshot; the first DML after startup can then fail with
                    // "schema has changed" until an unrelated later operation flushes.
                    InvalidateConnectionPoolAfterSchemaChange(originalConnectionString);
                    Interlocked.Exchange(ref _busyFlag, 0);
                }
            }
        }

        /// <summary>
        /// Drops every cached SQLite connection and rotates the ADO.NET pool identity
        /// on the shared <see cref="StaticConfig.Settings"/> connection string. Useful after
        /// DDL performed outside <see cref="RunUnderInitSync"/> (stale pools + pooling).
        /// </summary>
        public static void InvalidateConnectionPoolAfterSchemaChange(string baseConnectionString = null)
        {
            if (StaticConfig.Settings.DatabaseType != DatabaseTypeEnum.Sqlite)
            {
                return;
            }

            var baseCs = baseConnectionString ?? StaticConfig.Settings.ConnectionString;
            ClearSqlitePools();

            // ADO.NET may keep handing out physical connections from pools that share
            // the same connection-string identity. Rotate the identity only after the
            // native pools are drained, otherwise the old pool can immediately reopen
            // a connection that still reflects the previous DDL snapshot.
            StaticConfig.Settings.ConnectionString = RotatePoolIdentity(baseCs);

            // Pools can be recreated a moment after the last command returns.
            // Sweep twice more before the caller uses the connection string for normal DML.
            Thread.Sleep(250);
            ClearSqlitePools();
            Thread.Sleep(250);
            ClearSqlitePools();
        }

        /// <summary>
        /// Clears all cached SQLite connection pool entries.
        /// Called mid-sync when "schema has changed" errors are detected.
        /// </summary>
        public static void ClearPools()
        {
            ClearSqlitePools();
        }

        public static void WaitUntilIdle()
        {
            if (StaticConfig.Settings.DatabaseType != DatabaseTypeEnum.Sqlite)
            {
                return;
            }

            // The empty lock body is the point: returning from here means any RunUnderInitSync or
            // unscoped ExecuteSql that held Gate has finished.
            lock (Gate)
            {
                // Another thread may currently own SQLite DDL. Acquiring and reaching
                // this point means that owner has completed/disposed its connection,
                // so subsequent checks will observe its schema barrier without DDL.
            }
        }

        /// <summary>
        /// Returns the connection opened and owned by the active <see cref="RunUnderInitSync"/>
        /// scope on this thread, or null if no scope is active. Data-sync DDL (e.g. schema creation)
        /// that runs inside an init-sync scope should prefer this connection over <see cref="OpenConnection"/>.
        /// </summary>
        public static IDbConnection TryGetScopeConnection()
        {
            return _scopeConnection;
        }

        public static void ExecuteDdl(string sql)
        {
            ExecuteSql(sql, null);
        }

        public static int ExecuteSql(string sql, object param = null)
        {
            if (StaticConfig.Settings.DatabaseType != DatabaseTypeEnum.Sqlite)
            {
                throw new InvalidOperationException("ExecuteSql helper is SQLite InitSync-only.");
            }

            // Inside a scope this thread already holds Gate, so the scope connection is used
            // directly rather than locking again.
            if (_scopeConnection != null)
            {
                return ExecuteWithSchemaRetry(_scopeConnection, sql, param);
            }

            lock (Gate)
            {
                using (var conn = OpenConnection())
                {
                    return ExecuteWithSchemaRetry(conn, sql, param);
                }
            }
        }

        public static System.Collections.Generic.IEnumerable<T> QuerySql<T>(string sql, object param = null)
        {
            if (StaticConfig.Settings.DatabaseType != DatabaseTypeEnum.Sqlite)
            {
                throw new InvalidOperationException("QuerySql helper is SQLite InitSync-only.");
            }

            if (_scopeConnection != null)
            {
                return QueryWithSchemaRetry<T>(_scopeConnection, sql, param);
            }

            // Unlike ExecuteSql this path does not take Gate, so it can run concurrently with an
            // init-sync scope on another thread.
            using (var conn = OpenConnection())
            {
                // The connection is disposed on return, so the result must already be
                // materialised; Dapper buffers by default.
                return QueryWithSchemaRetry<T>(conn, sql, param);
            }
        }

        internal static string ToInitSyncConnectionString(string connectionString)
        {
            // An empty or whitespace input yields only the pooling setting and no data source.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                // Hard NO-POOL: drop shared cache and active pooling.
                return "Pooling=False;";
            }

            var normalized = connectionString;
            normalized = Regex.Replace(
                normalized,
                @"Cache\s*=\s*Shared\s*;?",
                string.Empty,
                RegexOptions.IgnoreCase);
            // Only an explicit Pooling=True is stripped; any other Pooling value is left as
            // written and Pooling=False is then not appended.
            normalized = Regex.Replace(
                normalized,
                @"Pooling\s*=\s*True\s*;?",
                string.Empty,
                RegexOptions.IgnoreCase);

            if (!Regex.IsMatch(normalized, @"Pooling\s*=", RegexOptions.IgnoreCase))
            {
                // A separator is added first when the remaining input does not end in a semicolon.
                if (normalized.Trim().Length > 0 && !normalized.TrimEnd().EndsWith(";"))
                {
                    normalized += ";";
                }

                normalized += "Pooling=False;";
            }

            return normalized;
        }

        internal static string RotatePoolIdentity(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                // Example: epoch 1 gives Default Timeout=31, epoch 1000 gives 30, so the timeout
                // stays between 30 and 1029 seconds.
                return "Pooling=True;Default Timeout=" +
                       (30 + (Interlocked.Increment(ref _poolEpoch) % 1000)) + ";";
            }

            var normalized = connectionString;
            normalized = Regex.Replace(
                normalized,
                @"Cache\s*=\s*Shared\s*;?",
                string.Empty,
                RegexOptions.IgnoreCase);
            // Any existing Default Timeout is removed so the appended one is the only value and
            // changes on every call, giving a new pool key.
            normalized = Regex.Replace(
                normalized,
                @"Default Timeout\s*=\s*\d+\s*;?",
                string.Empty,
                RegexOptions.IgnoreCase);
            if (normalized.Trim().Length > 0 && !normalized.TrimEnd().EndsWith(";"))
            {
                normalized += ";";
            }

            // An existing Pooling value, even Pooling=False, is kept; Pooling=True is only added
            // when none is present.
            if (!Regex.IsMatch(normalized, @"Pooling\s*=", RegexOptions.IgnoreCase))
            {
                normalized += "Pooling=True;";
            }

            // Keep the per-connection timeout at 30 seconds or more and rotate the
            // pool identity so stale pools from the previous DDL call are not reused.
            var epoch = Interlocked.Increment(ref _poolEpoch);
            normalized += "Default Timeout=" + (30 + (epoch % 1000)) + ";";
            return normalized;
        }

        private static IDbConnection OpenConnection()
        {
            // Every helper connection is forced through the no-pool form, even if the shared
            // string currently holds a rotated pooled one.
            var conn = StaticConfig.GetDbConnection(DatabaseTypeEnum.Sqlite, ToInitSyncConnectionString(StaticConfig.Settings.ConnectionString));
            conn.Open();
            return conn;
        }

        private static int ExecuteWithSchemaRetry(IDbConnection connection, string sql, object param)
        {
            Exception lastError = null;
            // Up to five attempts; the filter lets the fifth failure, and any non-schema error,
            // propagate directly from the catch.
            for (var attempt = 1; attempt <= 5; attempt++)
            {
                try
                {
                    return connection.Execute(sql, param);
                }
                catch (Exception ex) when (IsSqliteSchemaChanged(ex) && attempt < 5)
                {
                    lastError = ex;
                    // Clear the connection pool so a fresh physical connection is
                    // opened on the next attempt. Microsoft.Data.Sqlite keeps cached
                    // physical connections: after "schema has changed" the connection's
                    // prepared statement + schema snapshot are stale, and without clearing
                    // the pool the retry would reuse that same stale connection.
                    ClearSqlitePools();
                    // Backoff grows linearly: 50, 100, 150 and 200 ms, at most 500 ms in total
                    // before the last attempt.
                    Thread.Sleep(50 * attempt);
                }
            }

            // Reached only if the loop ends without returning or throwing, which the attempt limit
            // in the filter prevents.
            if (lastError != null)
            {
                throw lastError;
            }

            return 0;
        }

        private static IEnumerable<T> QueryWithSchemaRetry<T>(IDbConnection connection, string sql, object param)
        {
            Exception lastError = null;
            for (var attempt = 1; attempt <= 5; attempt++)
            {
                try
                {
                    return connection.Query<T>(sql, param);
                }
                catch (Exception ex) when (IsSqliteSchemaChanged(ex) && attempt < 5)
                {
                    lastError = ex;
                    // Same rationale as ExecuteWithSchemaRetry: clear the pool so the next
                    // attempt reopens a fresh physical connection instead of reusing the
                    // stale one that triggered the schema-changed error.
                    ClearSqlitePools();
                    Thread.Sleep(50 * attempt);
                }
            }

            if (lastError != null)
            {
                throw lastError;
            }

            return Array.Empty<T>();
        }

        private static bool IsSqliteSchemaChanged(Exception ex)
        {
            if (ex == null)
            {
                return false;
            }

            // Checked by reflection so no compile-time reference to the SQLite provider's
            // exception type is needed; code 17 is the SQLite schema-changed result code.
            var property = ex.GetType().GetProperty("SqliteErrorCode");
            if (property != null)
            {
                var value = property.GetValue(ex);
                if (value is int code && code == 17)
                {
                    return true;
                }
            }

            // Falls back to the message text and then recurses through inner exceptions, so
            // wrapped provider errors are also recognised; the recursion stops at a null inner
            // exception.
            return (ex.Message ?? string.Empty).IndexOf("schema has changed", StringComparison.OrdinalIgnoreCase) >= 0 ||
                   IsSqliteSchemaChanged(ex.InnerException);
        }

        private static void ClearSqlitePools()
        {
            // When the SQLite provider is not loaded the method resolves to null and the call does
            // nothing.
            ResolveClearAllPoolsMethod()?.Invoke(null, null);
        }

        private static MethodInfo ResolveClearAllPoolsMethod()
        {
            // Cache the reflected static method. Microsoft.Data.Sqlite disposes
            // every physical connection in every pool, so the next reader sees
            // a fresh handle and a fresh schema snapshot.
            if (_clearAllPoolsMethod != null)
            {
                return _clearAllPoolsMethod;
            }

            // Resolve the standard CLR type first, then enumerate loaded
            // assemblies only as a compatibility fallback.
            Type sqliteConnectionType = Type.GetType("Microsoft.Data.Sqlite.SqliteConnection, Microsoft.Data.Sqlite");
            if (sqliteConnectionType == null)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    sqliteConnectionType = assembly.GetType("Microsoft.Data.Sqlite.SqliteConnection");
                    if (sqliteConnectionType != null)
                    {
                        break;
                    }
                }
            }

            MethodInfo method = sqliteConnectionType?.GetMethod(
                "ClearAllPools",
                BindingFlags.Public | BindingFlags.Static);
            if (method != null)
            {
                // Only a successful lookup is cached; a failed one is retried on every call, so
                // the provider can be found once its assembly loads later.
                _clearAllPoolsMethod = method;
            }

            return method;
        }
    }
}
