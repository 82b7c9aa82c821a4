using System.IO;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Quokka.Common.Config
{
    /// <summary>
    /// The server's profile: the database and organisation fields it shares with the sync tool's
    /// profile, plus the addresses the server listens on; a SQLite database is the DataSource
    /// folder and the InitialCatalog file in it.
    /// </summary>
    public class ProfileSetting : Ralvario.Kangaroo.Sync.Common.core.Config.ProfileSetting
    {
        public string HttplistenPrefixes { get; set; }

        public string SocketPrefixes { get; set; }

        public new string BuildConnectionString()
        {
            if (DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                string file = string.IsNullOrWhiteSpace(InitialCatalog) ? "quokka.db" : InitialCatalog;
                return $"Data Source={Path.Combine(DataSource ?? "", file)}";
            }
            return base.BuildConnectionString();
        }
    }
}
