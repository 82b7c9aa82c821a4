/*
 * Plain holder for a merchant ID, a branch ID and a cancellation token, with no behaviour of its
 * own.
 */
using System.Threading;

namespace Ralvario.Quokka.Handler.Scheduler;

public class JobThreadContext
{
    public string MerchantId { get; set; }
    public string BranchId { get; set; }
    public CancellationToken cancelToken { get; set; }
}
