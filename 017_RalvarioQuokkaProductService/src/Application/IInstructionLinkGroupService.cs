using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Application
{
    /// <summary>
    /// Service contract for the instruction link groups of menu items.
    /// </summary>
    public interface IInstructionLinkGroupService : IBaseService<InstructionLinkGroup>
    {
    }
}
