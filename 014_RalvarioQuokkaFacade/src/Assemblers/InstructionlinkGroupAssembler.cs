/*
 * Builds the instruction-link group DTOs for display by mapping each stored group, attaching
 * sub-group names from a supplied sub-group list, and attaching the instruction links whose Kind
 * matches the group's Kind. Groups without a sub-group code get generated "Option" names. Groups
 * that end up with no matching links are dropped from the result.
 */
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Platform;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Assemblers
{
    public class InstructionlinkGroupAssembler
    {
        public static IList<InstructionlinkGroupDTO> MapperInstructionlinkGroupList(
            IList<InstructionLinkGroup> linkGroups,
            IEnumerable<SubItemGroup> subGroupList, IEnumerable<InstructionLinkDTO> list)
        {
            // A null group list yields this empty list rather than null, so callers can always
            // iterate the result.
            var result = new List<InstructionlinkGroupDTO>();
            if (linkGroups == null) return result;
            int index = (int)RequestThread.CurrentLangIndex;
            foreach (var linkGroup in linkGroups)
            {
                var linkGroupDTO = EntityUtils.Mapper<InstructionLinkGroup, InstructionlinkGroupDTO>(linkGroup);
                if (!String.IsNullOrWhiteSpace(linkGroupDTO.SubGroupCode))
                {
                    // Matching is by exact SubGroupCode; if several sub-groups share a code the
                    // first one wins, and if none matches the mapped names are left as they came
                    // from the entity.
                    var subGroup = subGroupList.FirstOrDefault(x => x.SubGroupCode == linkGroupDTO.SubGroupCode);
                    if (subGroup != null)
                    {
                        linkGroupDTO.SubGroupName1 = subGroup.SubGroupName1;
                        linkGroupDTO.SubGroupName2 = subGroup.SubGroupName2;
                        linkGroupDTO.CultureSubGroupName = subGroup.CultureSubGroupName;
                    }
                }
                else
                {
                    // Blank or whitespace codes are normalised to an empty string and given a name
                    // built from Kind, e.g. Kind 3 gives "Option3" for all three name fields.
                    linkGroupDTO.SubGroupCode = "";
                    linkGroupDTO.SubGroupName1 = @"Option" + linkGroupDTO.Kind.ToString();
                    linkGroupDTO.SubGroupName2 = @"Option" + linkGroupDTO.Kind.ToString();
                    linkGroupDTO.CultureSubGroupName = @"Option" + linkGroupDTO.Kind.ToString();
                }

                // Links are paired with groups only by Kind, so two groups with the same Kind
                // receive the same links.
                linkGroupDTO.InstructionItems = list.Where(x => x.Kind == linkGroupDTO.Kind).ToList();
                // A group is returned only when at least one link matched, e.g. a group of Kind 5
                // with no Kind 5 links is omitted.
                if (linkGroupDTO.InstructionItems.Count > 0)
                {
                    result.Add(linkGroupDTO);
                }
            }

            return result;
        }

    }
}
