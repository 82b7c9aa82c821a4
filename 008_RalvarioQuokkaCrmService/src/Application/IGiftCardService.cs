/*
 * Declares gift card operations keyed by card code. Info and activation both return
 * PosGiftCardInfoDTO, activity is paged, and two verifications check an integer payment amount,
 * one of them together with a payment password.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;

namespace Ralvario.Quokka.Crm.Service.Application
{
    /// <summary>
    /// gift card service
    /// </summary>
    public interface IGiftCardService
    {
        RespMessage<PosGiftCardInfoDTO> GiftCardInfo(string cardCode);

        RespMessage<PosGiftCardInfoDTO> GiftCardActivation(string cardCode, int saleAmount, string phoneRegion, string phoneNumber, string operatedBy);

        /// <summary>
        /// Both dates are passed as strings, and page and pageSize are nullable ints. The activity
        /// entries come back wrapped in a PagerRecord.
        /// </summary>
        RespMessage<PagerRecord<PosGiftCardActivityDTO>> GiftCardActivity(string cardCode, string startDate, string endDate, int? page, int? pageSize);

        RespMessage<string> GiftCardPaymentVerification(string cardCode, string paymentPassword, int paymentAmount);

        RespMessage<string> GiftCardBalanceVerification(string cardCode, int paymentAmount);
    }
}
