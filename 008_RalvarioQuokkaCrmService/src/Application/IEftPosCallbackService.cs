/*
 * Declares EFT POS callback lookups keyed by session id: the transaction, signature receipt and
 * last display each return an EftCallbackDTO, and the existence check returns a string. Token
 * refresh is keyed by EFT type instead.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Crm.Service.Queries;

namespace Ralvario.Quokka.Crm.Service.Application
{
    public interface IEftPosCallbackService
    {
        RespMessage<EftCallbackDTO> GetTranscation(string sessionId);

        RespMessage<EftCallbackDTO> GetSignReceipt(string sessionId);

        RespMessage<EftCallbackDTO> GetLastDisplay(string sessionId);

        RespMessage<string> IsExistSessionId(string sessionId);

        RespMessage<EftTokenDTO> RefreshEftToken(string eftType);
    }
}
