/*
 * Holds one push channel's settings as public fields: its mode, client credentials, and enable and
 * stop flags.
 */
using Ralvario.Quokka.DataSync.Service.Domain.Enums;

namespace Ralvario.Quokka.DataSync.Service.Domain.Dtos
{
    public class PushInvoiceChannalDTO
    {
        public long Id;
        public PushModeEnum PushMode;
        public string ClientId;
        public string ClientSecret;
        public bool PushEnable;
        public bool StopFlag;
    }
}
