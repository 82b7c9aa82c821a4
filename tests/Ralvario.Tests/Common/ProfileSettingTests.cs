/*
 * Checks ProfileSetting's connection string for each database type, then that QuokkaProfileSetting
 * writes profilesettings.json under AppContext.BaseDirectory without the password or token in
 * plain text and reads every field back.
 */
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Common.Config;
using Xunit;

namespace Ralvario.Tests.Common
{
    public class ProfileSettingTests
    {
        [Fact]
        public void ConnectionStringFollowsDatabaseType()
        {
            var sqlite = new ProfileSetting { DatabaseType = DatabaseTypeEnum.Sqlite, DataSource = "/var/pos", InitialCatalog = "shop.db" };
            // For SQLite, DataSource and InitialCatalog are joined as a path: "/var/pos" and
            // "shop.db" give "/var/pos/shop.db".
            Assert.Equal("Data Source=/var/pos/shop.db", sqlite.BuildConnectionString());

            var mysql = new ProfileSetting { DatabaseType = DatabaseTypeEnum.MySql, DataSource = "db:3307", InitialCatalog = "pos", UserName = "u", UserPwd = "p" };
            // A "host:port" DataSource is split, so "db:3307" gives Server db and Port 3307;
            // Contains leaves the user and password part unchecked.
            Assert.Contains("Server =db;Port=3307;Database = pos", mysql.BuildConnectionString());

            var windowsAuth = new ProfileSetting { DatabaseType = DatabaseTypeEnum.SqlServer, DataSource = "srv", InitialCatalog = "pos", AuthEntication = "0" };
            // AuthEntication "0" is expected to give integrated security.
            Assert.Contains("Integrated Security = True", windowsAuth.BuildConnectionString());
        }

        [Fact]
        public void ProfileIsSavedEncryptedAndLoadedBack()
        {
            QuokkaProfileSetting.Commit(new QuokkaProfileSetting
            {
                ProfileSetting = new ProfileSetting { MerchantId = "m1", DatabaseType = DatabaseTypeEnum.Sqlite, UserPwd = "secret", SystemToken = "token" }
            });
            string json = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "profilesettings.json"));
            Assert.DoesNotContain("secret", json);
            // The quotes limit the check to a JSON string value of exactly token.
            Assert.DoesNotContain("\"token\"", json);

            var loaded = QuokkaProfileSetting.Load().ProfileSetting;
            // Load must decrypt the password and token back to what Commit was given.
            Assert.Equal(("m1", DatabaseTypeEnum.Sqlite, "secret", "token"), (loaded.MerchantId, loaded.DatabaseType, loaded.UserPwd, loaded.SystemToken));
        }
    }
}
