/*
 * Imports instruction link groups from spreadsheet rows and exports groups and their links to a
 * workbook through Npoi.Mapper. ImportData stores the link list passed as attachData before the
 * base import runs, so SaveEntity can hand each group its matching links. Rows are never matched
 * to an existing group, and every row passes validation.
 */
using System.Linq;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.DataAssistant.Utils;
using Npoi.Mapper;
using Ninject;

namespace Ralvario.Quokka.DataAssistant.Importer
{
    public class InstructionLinkImporter : AbstractImporter<InstructionLinkGroupDTO>
    {
        [Inject]
        public InstructionLinkSetupFacade InstructionLinkSetupFacade { get; set; }

        private IEnumerable<InstructionLinkDTO> instructionLinks;

        public override Models.ImportResult ImportData(IList<RowInfo<dynamic>> sheetData, dynamic attachData = null)
        {
            // Reset first so links from an earlier call are not reused; attachData of another type
            // also leaves this null through the as cast.
            instructionLinks = null;
            if(attachData != null)
            {
                instructionLinks = attachData as IEnumerable<InstructionLinkDTO>;
            }
            return base.ImportData(sheetData, (object)attachData);
        }

        protected override InstructionLinkGroupDTO GetExistEntity(dynamic data)
        {
            return null;
        }

        protected override InstructionLinkGroupDTO GetNewEntity(dynamic data)
        {
            string itemCode = "";
            if (DynamicUtils.IsPropertyExist(data, "ItemCode"))
            {
                if (data.ItemCode != null)
                {
                    itemCode = data.ItemCode.ToString();
                }
            }
            // A missing, null or whitespace-only ItemCode, such as "  ", yields no entity for the
            // row.
            if (string.IsNullOrWhiteSpace(itemCode))
            {
                return null;
            }
            return new InstructionLinkGroupDTO();
        }

        protected override BooleanResult SaveEntity(InstructionLinkGroupDTO entityDTO, bool isNew)
        {
            IEnumerable<InstructionLinkDTO> links = null;
            if(instructionLinks != null)
            {
                // Links match on both ItemCode and Kind; with no attached links, AddList receives
                // null.
                links = instructionLinks.Where(x => x.ItemCode == entityDTO.ItemCode && x.Kind == entityDTO.Kind);
            }
            InstructionLinkSetupFacade.AddList(entityDTO.ItemCode, entityDTO, links);
            return BooleanResult.Value(true);
        }

        protected override string Validate(InstructionLinkGroupDTO entityDTO, int iRow)
        {
            return "";
        }


        public override int ExportData(string fileName, string sheetName, string attachSheetName = null)
        {
            List<InstructionLinkGroupDTO> linkGroups = InstructionLinkSetupFacade.ListLinkGroups().ToList();
            var links = InstructionLinkSetupFacade.List();
            // Groups are added for link pairs that have none, with defaults. For example, links
            // (A,1) and (A,1) with no group A/1 add one group A/1, not two, because both checks
            // read the list as it grows.
            foreach(var link in links.Where(c => linkGroups.Any(x => x.ItemCode == c.ItemCode && x.Kind == c.Kind) == false))
            {
                if(linkGroups.Any(c => c.ItemCode == link.ItemCode && c.Kind == link.Kind) == false)
                {
                    linkGroups.Add(new InstructionLinkGroupDTO()
                    {
                        ItemCode = link.ItemCode,
                        Kind = link.Kind,
                        SingleChoice = false,
                        MinNumberOfChoice = 0,
                        MaxNumberOfChoice = 0,
                    });
                }
            }
            Mapper mapper = new Mapper();
            // Groups go to sheetName sorted by ItemCode then Kind, and links go to attachSheetName
            // in facade order.
            mapper.Save(fileName, linkGroups.OrderBy(x => x.ItemCode).ThenBy(x=>x.Kind), sheetName, false, true);
            mapper.Save(fileName, links, attachSheetName, false, true);
            // Returns the row count of both sheets combined.
            return linkGroups.Count() + links.Count();
        }
    }
}
