using Ninject;
using Ralvario.Quokka.Facade.General;
using Xunit;

namespace Ralvario.Tests.Data
{
    public class UpgradeTests
    {
        [Fact]
        public void FreshDatabaseIsUpgradedAndSeededAndUpgradesAgainCleanly()
        {
            var kernel = TestDb.Program();
            var upgrade = kernel.Get<UpgradeFacade>();
            // A second pass over an up-to-date schema changes nothing and does not fail.
            upgrade.UpgradeStructure();
            upgrade.CheckInitialData();
            Assert.NotEmpty(kernel.Get<Ralvario.Quokka.Data.Service.Application.ITableSetService>().ListAll());
        }
    }
}
