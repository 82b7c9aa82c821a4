/*
 * Lists sub-item groups for reference and guards their deletion. ListRefer maps all groups to
 * reference DTOs. DeleteSubItemGroup refuses to delete a group that menu instruction links still
 * point to. The link repository is property-injected by Ninject, so it is only set once the
 * container has built the facade.
 */
using System.Collections.Generic;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Admin.Facade
{
    public class SubItemGroupSetupFacade : BaseSetupFacade<ISubItemGroupService, SubItemGroupDTO, SubItemGroup>, ISetupFacade<SubItemGroupDTO>
    {
        [Inject]
        public IInstructionLinkGroupRepository InstructionLinkGroupRepository
        { get; set; }

        public IEnumerable<SubItemGroupReferDTO> ListRefer()
        {
            return EntityUtils.MapperList<SubItemGroup, SubItemGroupReferDTO>(this.GetService().ListAll());
        }

        public BooleanResult DeleteSubItemGroup(string subGroupCode)
        {
            IList<InstructionLinkGroup> instructionLinkGroups = InstructionLinkGroupRepository.ListMenuInstructionBySubGroup(subGroupCode);
            // A null or empty link list counts as unused. Any link makes the method return false
            // with a QuokkaMessage text, and nothing is deleted.
            if (instructionLinkGroups != null && instructionLinkGroups.Count > 0)
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.MenuInstructionLinkSoNotDelete));
            }
            return this.Delete(subGroupCode);
        }
    }
}
