using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Xunit;

namespace Ralvario.Tests.Infrastructure
{
    [TableName("Dish")]
    public class Dish : AbstractBuzIdEntity
    {
        public string Name { get; set; }
        public decimal Price { get; set; }
    }

    public class DishRepository : BaseRepository<Dish>
    {
        /// <summary>
        /// Only these three columns are listed; the tenant columns still exist in the table.
        /// </summary>
        public override string[] ListColumns() => new[] { "BuzId", "Name", "Price" };
    }

    [TableName("MenuDish")]
    public class MenuDish : Dish
    {
        public int Version { get; set; }
        public string MenuVersion { get; set; }
        public int DealMethod { get; set; }
    }

    public class MenuDishRepository : BaseRepository<MenuDish>
    {
        public override string[] ListColumns() => new[] { "BuzId", "Name", "Price" };
    }

    public class CommonTests
    {
        static CommonTests()
        {
            // Runs once before any test in the class; IF NOT EXISTS lets runs that reuse the same
            // file start cleanly.
            TestDb.Exec("CREATE TABLE IF NOT EXISTS dish(BuzId INTEGER PRIMARY KEY, Name TEXT, Price NUMERIC, TMerchantId TEXT, TBranchId TEXT)");
            // The live, staged and backup menu tables share one schema, so rows can be copied
            // between them unchanged.
            foreach (var table in new[] { "menudish", "pre_menudish", "back_menudish" })
                TestDb.Exec($"CREATE TABLE IF NOT EXISTS {table}(BuzId INTEGER PRIMARY KEY, Name TEXT, Price NUMERIC, Version INTEGER, MenuVersion TEXT, DealMethod INTEGER, TMerchantId TEXT, TBranchId TEXT)");
        }

        [Fact]
        public void ConnectionFollowsDatabaseType()
        {
            // The database type alone picks the connection class: SqlServer gives SqlConnection,
            // MySql gives MySqlConnection and Sqlite gives the pooled HostSqliteConnection.
            Assert.IsType<SqlConnection>(StaticConfig.GetDbConnection(DatabaseTypeEnum.SqlServer, "Server=.;Database=x"));
            Assert.IsType<MySqlConnection>(StaticConfig.GetDbConnection(DatabaseTypeEnum.MySql, "Server=localhost;Database=x"));
            var first = StaticConfig.GetDbConnection(DatabaseTypeEnum.Sqlite, $"Data Source={TestDb.File}");
            Assert.IsType<HostSqliteConnection>(first);
            first.Dispose();
            // Disposing hands the connection back to the pool, which gives it out again.
            Assert.Same(first, StaticConfig.GetDbConnection(DatabaseTypeEnum.Sqlite, $"Data Source={TestDb.File}"));
            first.Dispose();
        }

        [Fact]
        public void APooledConnectionLeftOpenIsOpenedAgain()
        {
            TestDb.Use();
            var first = StaticConfig.GetDbConnection();
            // first is disposed while still open; the next connection handed out must still accept
            // Open and end up in the Open state.
            first.Open();
            first.Dispose();
            using var again = StaticConfig.GetDbConnection();
            again.Open();
            Assert.Equal(System.Data.ConnectionState.Open, again.State);
        }

        [Fact]
        public void RepositoryAddsReadsUpdatesAndRemoves()
        {
            TestDb.Use();
            // Sets merchant m1 and branch b1 for the repository calls that follow.
            RequestContext.SetValue("m1", "b1");
            var repo = new DishRepository();
            var dish = new Dish { Name = "Laksa", Price = 12.5m };
            Assert.True(repo.Add(dish));
            // Add fills BuzId from the table's INTEGER PRIMARY KEY, so it is nonzero after the
            // insert.
            Assert.NotEqual(0, dish.BuzId);

            dish.Price = 13m;
            // UpdateById takes the key as a string, while GetById and RemoveById take the number.
            Assert.True(repo.UpdateById(dish, dish.BuzId.ToString()));
            Assert.Equal(13m, repo.GetById(dish.BuzId).Price);

            Assert.True(repo.RemoveById(dish.BuzId));
            // A missing row reads back as null rather than throwing.
            Assert.Null(repo.GetById(dish.BuzId));
        }

        [Fact]
        public void CloudRepositoryKeepsMerchantsApart()
        {
            // In Cloud mode every read is filtered by the current merchant from RequestContext.
            TestDb.Use(DeployTypeEnum.Cloud);
            var repo = new DishRepository();
            RequestContext.SetValue("m1", "b1");
            var dish = new Dish { Name = "Pho", Price = 9m };
            repo.Add(dish);
            Assert.NotNull(repo.GetById(dish.BuzId));

            // Only the merchant changes, which is enough to hide m1's row.
            RequestContext.SetValue("m2", "b1");
            Assert.Null(repo.GetById(dish.BuzId));

            RequestContext.ClearValue();
            // With no context set the read throws; Assert.Throws requires the exact type
            // Exception, not a subclass.
            Assert.Throws<System.Exception>(() => repo.GetById(dish.BuzId));
        }

        [Fact]
        public void CloudMenuSwapLeavesOtherMerchantsRows()
        {
            TestDb.Use(DeployTypeEnum.Cloud);
            var repo = new MenuDishRepository();
            // Merchant m2 gets one row in each of the live, backup and staged sets first, so the
            // checks at the end can show that m1's swaps left them untouched.
            RequestContext.SetValue("m2", "b1");
            repo.addItemWithVersion(new MenuDish { Name = "Pho", Version = 1 });
            repo.clearAddBackups();
            repo.clearAddPrepares(new List<MenuDish> { new MenuDish { Name = "Bun", Version = 2 } });

            // Merchant m1 backs up, stages and confirms its menu, then rolls it back.
            RequestContext.SetValue("m1", "b1");
            repo.addItemWithVersion(new MenuDish { Name = "Laksa", Version = 1 });
            repo.clearAddBackups();
            repo.clearAddPrepares(new List<MenuDish> { new MenuDish { Name = "Satay", Version = 2 } });
            // Swaps the live menu for the staged one (Satay); replaceAllWithBackups then restores
            // the backup (Laksa), in both cases only for m1.
            repo.replaceAllWithPrepares();
            Assert.Equal("Satay", repo.getItemsWithVersion().Single().Name);
            repo.replaceAllWithBackups();
            Assert.Equal("Laksa", repo.getItemsWithVersion().Single().Name);

            RequestContext.SetValue("m2", "b1");
            Assert.Equal("Pho", repo.getItemsWithVersion().Single().Name);
            Assert.Equal("Pho", repo.getBackups().Single().Name);
            Assert.Equal("Bun", repo.getPrepares().Single().Name);
        }

        [Fact]
        public void SettingsEncryptTheConnectionString()
        {
            var setting = new AppSetting { ConnectionString = "Data Source=pos.db" };
            // EncryptFields fills EncryptConnectionString from ConnectionString, and
            // DescryptFields reverses it on a fresh instance, so the ciphertext alone is enough to
            // carry the value.
            setting.EncryptFields();
            Assert.NotEqual("Data Source=pos.db", setting.EncryptConnectionString);

            var loaded = new AppSetting { EncryptConnectionString = setting.EncryptConnectionString };
            loaded.DescryptFields();
            Assert.Equal("Data Source=pos.db", loaded.ConnectionString);
        }

        [Fact]
        public void JwtOnlyValidatesWithItsKey()
        {
            var token = JwtHelper.CreateJWT(new Dictionary<string, object> { { "aud", "cashier" } }, "key-one");
            Assert.True(JwtHelper.ValidateJWT(token, "key-one", out var payload, out _));
            Assert.Contains("cashier", payload);
            // With the wrong key, validation fails, clears the payload to an empty string and
            // gives a nonempty message.
            Assert.False(JwtHelper.ValidateJWT(token, "key-two", out payload, out var message));
            Assert.Equal("", payload);
            Assert.False(string.IsNullOrEmpty(message));
        }

        [Fact]
        public void MessagesComeFromTheResourceFile()
        {
            // These texts come from the resource file, not from the code.
            Assert.Equal("Operation succeeded", BooleanResult.Value(true).Message);
            Assert.Equal("Operation failed", BooleanResult.Value(false).Message);
        }

        [Fact]
        public void NumberArraysStayOnOneLine()
        {
            var json = JsonHelper.SerializeObject(new { Ids = new[] { 1, 2, 3 } });
            // The integers stay inline as [1,2,3] with no line breaks, and the JSON still reads
            // back to the same array.
            Assert.Contains("[1,2,3]", json);
            Assert.Equal(new[] { 1, 2, 3 }, JsonConvert.DeserializeAnonymousType(json, new { Ids = new int[0] }).Ids);
        }

        [Fact]
        public void CallerHeadersAreSentWithoutTheDefaults()
        {
            using var server = new CloudStandIn(_ => (200, "ok"));
            Assert.Equal("ok", new HttpHelper<string>().CommonHttpResponseJson(new { A = 1 }, server.Url + "/", "PUT", new Dictionary<string, string> { { "X-Key", "k1" } }));
            Assert.Contains("\nX-Key: k1", server.Requests.Single());
            Assert.DoesNotContain("\nSign:", server.Requests.Single());
        }

        [Fact]
        public void AFailedPutOrDeleteComesBackAsCode400()
        {
            // Not in a using block, because the server is disposed partway through to close its
            // port.
            var server = new CloudStandIn(_ => (404, "{}"));
            var url = server.Url + "/";
            // A 404 reply is reported with Code "400", the same code that the DELETE with no reply
            // gets.
            Assert.Equal("400", new HttpGeneralHelper<string>().HTTPJsonPut(url, "x", new Dictionary<string, string>()).Code);
            server.Dispose();
            // The port is closed now, so the DELETE gets no response at all.
            Assert.Equal("400", new HttpGeneralHelper<string>().HTTPJsonDelete(url, null).Code);
        }
    }
}
