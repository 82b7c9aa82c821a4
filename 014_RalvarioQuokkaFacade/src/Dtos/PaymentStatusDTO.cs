using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// State of one channel payment of an order: its status, the amounts it carried and the
    /// channel it went through. ChannelOrderId is the payment activity's BuzId.
    /// </summary>
    public class PaymentStatusDTO
    {
        public PayActivityStatusEnum status { get; set; }

        public decimal Amount { get; set; }

        public decimal Surcharge { get; set; }

        public decimal Tips { get; set; }

        public decimal SpecialCharge { get; set; }

        public string Channel { get; set; }

        public string ChannelOrderId { get; set; }
    }
}
