using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Infrastructure.Platform.Service.Sequence
{
    /// <summary>
    /// Hands out the next numbers of the named sequences kept in the SequenceID table.
    /// </summary>
    public interface ISequenceRepository : IBaseRepository<Sequence>
    {
        string GetNextStringSequence(string sequenceId, string prefixItemCode, int serialLength = 6, int increaseStep = 5);

        string GetNextYearSequence(DeployTypeEnum deployType, string sequenceId, int serialLength = 6, int increaseStep = 1);

        string GetNextDateSequence(DeployTypeEnum deployType, string sequenceId, int serialLength = 6, int increaseStep = 1);

        long GetNextLongSequence(DeployTypeEnum deployType, string sequenceId, string itemCode, int increaseStep = 1);
    }
}
