/*
 * Resolves where the program's SQLite database and logs live, and copies a database file together
 * with its WAL sidecar files. ResolveSqliteDbFilePath tries, in order, the connection string, the
 * profile setting and a db folder under the application base directory, and
 * ResolveSqliteDbDirectory is derived from it. Every returned path has its backslashes turned into
 * forward slashes.
 */
using System;
using System.IO;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Common.Utils
{
    /// <summary>
    /// 统一解析 Quokka 各类运行时路径。
    /// </summary>
    public static class QuokkaRuntimePaths
    {
        /// <summary>
        /// 返回 SQLite 数据目录，结尾带斜杠，便于直接和固定文件名拼接。
        /// </summary>
        public static string GetDbDataSourceDirectory()
        {
            // Unlike ResolveSqliteDbDirectory, this always uses the base directory, and the result
            // ends with a slash.
            return EnsureTrailingSlash(NormalizePath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "db")));
        }

        public static string GetLogDirectory()
        {
            return NormalizePath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log"));
        }

        public static string GetSdcardDbFilePath()
        {
            // The trim stops Path.Combine from doubling the slash; the result does not depend on
            // any configuration.
            return NormalizePath(Path.Combine("/sdcard/ziifiles/db/".TrimEnd('/', '\\'), "quokka.db"));
        }

        /// <summary>
        /// 解析当前进程 SQLite 主库文件绝对路径（*.db）。
        /// 解释：优先连接串中的 Data Source；无连接串时回退 profileSetting 目录，最后兜底程序目录下的 db/quokka.db。
        /// </summary>
        public static string ResolveSqliteDbFilePath(string connectionString = null)
        {
            // An explicit argument wins over the configured connection string. An empty string is
            // kept as it is and is then treated as having no path.
            connectionString ??= StaticConfig.Settings?.ConnectionString;

            string connectionPath = TryExtractSqlitePathFromConnectionString(connectionString);
            if (!string.IsNullOrWhiteSpace(connectionPath))
            {
                // SQLite opens a relative data source against the working folder.
                return NormalizePath(Path.GetFullPath(connectionPath));
            }

            // The profile DataSource is used as a folder, not a file, and is not made absolute, so
            // a relative value stays relative. InitialCatalog names the file and defaults to
            // quokka.db.
            var profile = QuokkaProfileSetting.Load();
            if (profile?.ProfileSetting != null)
            {
                var ps = profile.ProfileSetting;
                if (!string.IsNullOrWhiteSpace(ps.DataSource))
                {
                    string dir = ps.DataSource.Trim().TrimEnd('/', '\\');
                    string file = string.IsNullOrWhiteSpace(ps.InitialCatalog) ? "quokka.db" : ps.InitialCatalog;
                    return NormalizePath(Path.Combine(dir, file));
                }
            }

            return NormalizePath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "db", "quokka.db"));
        }

        /// <summary>
        /// Falls back to the base db folder when the file path has no directory part. Unlike
        /// GetDbDataSourceDirectory, the result has no trailing slash.
        /// </summary>
        public static string ResolveSqliteDbDirectory()
        {
            string dbFile = ResolveSqliteDbFilePath();
            string dir = Path.GetDirectoryName(dbFile);
            return string.IsNullOrEmpty(dir) ? NormalizePath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "db")) : NormalizePath(dir);
        }

        /// <summary>
        /// Takes the first ;-separated part that starts with Data Source=, ignoring case and
        /// leading spaces. Example: Version=3; Data Source=db/quokka.db gives db/quokka.db. Other
        /// key spellings are not recognized, and a part with nothing after the equals sign gives no
        /// usable path.
        /// </summary>
        public static string TryExtractSqlitePathFromConnectionString(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                return null;
            }

            try
            {
                foreach (string part in connectionString.Split(';'))
                {
                    string p = part.Trim();
                    if (!p.StartsWith("Data Source=", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    // The index is taken in the untrimmed part; the first equals sign is still the
                    // one after Data Source, because the leading spaces contain none.
                    int eq = part.IndexOf('=');
                    if (eq >= 0 && eq < part.Length - 1)
                    {
                        string value = part.Substring(eq + 1).Trim();
                        return value;
                    }
                }
            }
            catch
            {
                // 解释：连接串异常时走 profileSetting 兜底
            }

            return null;
        }

        /// <summary>
        /// 复制 SQLite 主文件及可选 -wal/-shm 附属文件；源端无附属文件时删除目标端残留的附属文件。
        /// </summary>
        public static void CopySqliteDbWithSidecars(string sourceDbFile, string destDbFile)
        {
            // Both paths must be non-blank. The destination folder is created when it is missing.
            if (string.IsNullOrWhiteSpace(sourceDbFile))
            {
                throw new ArgumentException("source db path is empty", nameof(sourceDbFile));
            }

            if (string.IsNullOrWhiteSpace(destDbFile))
            {
                throw new ArgumentException("dest db path is empty", nameof(destDbFile));
            }

            string destDir = Path.GetDirectoryName(destDbFile);
            if (!string.IsNullOrEmpty(destDir) && !Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }

            // Overwrites any existing destination file, and the main file is copied before its
            // sidecars.
            File.Copy(sourceDbFile, destDbFile, true);

            string[] sidecarSuffixes = { "-wal", "-shm" };
            foreach (string suffix in sidecarSuffixes)
            {
                string srcSidecar = sourceDbFile + suffix;
                string destSidecar = destDbFile + suffix;
                // Example: the source has quokka.db-wal but no -shm, so the -wal file is copied
                // and any old destination -shm is deleted, which keeps the copy from pairing with
                // stale sidecars.
                if (File.Exists(srcSidecar))
                {
                    File.Copy(srcSidecar, destSidecar, true);
                }
                else if (File.Exists(destSidecar))
                {
                    File.Delete(destSidecar);
                }
            }
        }

        /// <summary>
        /// Null passes through as null.
        /// </summary>
        private static string NormalizePath(string path)
        {
            return path?.Replace('\\', '/');
        }

        private static string EnsureTrailingSlash(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            return path.EndsWith("/") ? path : path + "/";
        }
    }
}
