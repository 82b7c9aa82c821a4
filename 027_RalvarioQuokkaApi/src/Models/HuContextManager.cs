/*
 * Holds one process-wide SignalR hub context for EftHub, null until assigned.
 */
using Microsoft.AspNetCore.SignalR;

namespace Ralvario.Quokka.Api.Models {

    public static class HuContextManager {
        public static IHubContext<EftHub> HubContext;
    }
    }
