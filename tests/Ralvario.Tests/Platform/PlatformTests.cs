/*
 * Checks that licence codes the parser cannot read, including an empty one, grant nothing, and
 * that the sequence repository counts each item code on its own and puts a two-digit year in front
 * of year sequences.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Remote.License;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Xunit;

namespace Ralvario.Tests.Platform
{
    public class PlatformTests
    {
        [Fact]
        public void LicenceCodesThatCannotBeReadGrantNothing()
        {
            Assert.Empty(LicenseParser.Analysis("POS-01", "not-a-licence"));
            Assert.Empty(LicenseParser.Analysis("POS-01", ""));
        }

        [Fact]
        public void SequencesCountUpPerItemCode()
        {
            // Brings the shared SQLite file to the current schema and seeds it before the
            // repository is built; only the first call in a run does that work.
            TestDb.Program();
            RequestContext.SetValue("m1", "b1");
            var repo = new SequenceRepository();
            Assert.Equal(1, repo.GetNextSequence("ORDER", "A"));
            Assert.Equal(2, repo.GetNextSequence("ORDER", "A"));
            Assert.Equal(1, repo.GetNextSequence("ORDER", "B"));
            // Year sequences carry the year in front; all-online deployments count 30 years ahead.
            Assert.Equal(DateUtils.NowTime.ToString("yy") + "0001", repo.GetNextYearSequence(DeployTypeEnum.Merchant, "INV", 4));
            Assert.Equal(DateUtils.NowTime.AddYears(30).ToString("yy") + "0001", repo.GetNextYearSequence(DeployTypeEnum.AllOnline, "INV", 4));
        }
    }
}
