/*
 * Forwards EFT terminal traffic arriving over SignalR to the SignalR EFT facade, and reports
 * machine pairing information. It also exposes the facade type's static pay-notify response, so
 * every handler instance reads and writes the same value.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Payment.Service.Domain.Dtos;
using Ralvario.Quokka.Facade.Payment.EftSignalr;
using System.Threading.Tasks;

namespace Ralvario.Quokka.Handler;

public class SignalEftHandler : IRequestHandler
{
    [Inject] public SignalREftPosActivityFacade SignalREftPosActivityFacade { get; set; }
    [Inject] public QRPaymentFacade RoyalPaymentFacade { get; set; }
    [Inject] public PrintFacade PrintFacade { get; set; }
    /// <summary>
    /// Static, so SignalREftPosActivityFacade here binds to the type's static PayNotifyResponse
    /// member, not to the injected instance.
    /// </summary>
    public static EftPayNotifyResponse PayNotifyResponse
    {
        get { return SignalREftPosActivityFacade.PayNotifyResponse; }
        set { SignalREftPosActivityFacade.PayNotifyResponse = value; }
    }

    /// <summary>
    /// Awaits the facade, so any exception it raises surfaces through the returned task.
    /// </summary>
    public async Task HandleSingalRMessage(EftCommandRequest commandRequest)
    {
       await SignalREftPosActivityFacade.HandleSingalRMessage(commandRequest);
    }

    public RespMessage<LinklyMachinePairResp> GetMachinePairInfo(string machineID)
    {
        // The `as` cast yields null when the facade returns anything other than a
        // LinklyMachinePairResp, and that null is still wrapped in Success.
        return RespMessage<LinklyMachinePairResp>.Success(SignalREftPosActivityFacade.GetMachinePairResp(machineID) as LinklyMachinePairResp);
    }
}
