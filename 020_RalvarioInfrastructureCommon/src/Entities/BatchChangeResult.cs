/*
 * Carries the outcome of a batch change: counts of added, updated and failed items, plus a failure
 * message.
 */
namespace Ralvario.Infrastructure.Common.Entities
{
    public class BatchChangeResult
    {
        public int AddSuccessCount { get; set; }

        public int UpdateSuccessCount { get; set; }

        public int FailCount { get; set; }

        public string FailMessage { get; set; }
    }
}
