/*
 * Answers client version checks by parsing the version text as an integer and calling
 * ClientVersionFacade.CheckVersion with the flags true and false. int.Parse throws when the
 * version is null or not a plain integer.
 */
using System.ComponentModel.DataAnnotations;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Version;
using Ninject;

namespace Ralvario.Quokka.Handler
{
    public class VersionHandler : IRequestHandler
    {
        [Inject]
        public ClientVersionFacade ClientVersionFacade { get; set; }
        public RespMessage<ClientVersionDTO> CheckVersion(string clientName, string version)
        {
            return RespMessage<ClientVersionDTO>.Success(
                ClientVersionFacade.CheckVersion(clientName, int.Parse(version), true, false));
        }
    }
}
