using Ninject;
using Ralvario.Quokka.Facade.Payment;

namespace Ralvario.Quokka.Handler;

/// <summary>
/// 支付Handler
/// </summary>
public class PaymentHandler : IRequestHandler
{
    /// <summary>
    /// Royal支付
    /// </summary>
    [Inject] public QRPaymentFacade PaymentFacade { get; set; }
}
