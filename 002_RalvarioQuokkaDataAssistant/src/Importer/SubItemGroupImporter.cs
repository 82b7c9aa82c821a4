using Ninject;
using Npoi.Mapper;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.DataAssistant.Utils;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Product.Service.Application;

namespace Ralvario.Quokka.DataAssistant.Importer
{
    /// <summary>
    /// A record is found or created by its sub-group code alone.
    /// </summary>
    public class SubItemGroupImporter : AbstractImporter<SubItemGroupDTO>
    {
        [Inject]
        public SubItemGroupSetupFacade SubItemGroupSetupFacade { get; set; }

        // Overridden GetExistEntity to retrieve existing SubItemGroupDTO entity
        protected override SubItemGroupDTO GetExistEntity(dynamic data)
        {
            // An empty code means "no key". A missing property, a null value or a whitespace-only
            // value all end up as null below.
            var subItemGroupCode = "";
            // Checking to ensure the data object has a SubGroupCode property
            if (DynamicUtils.IsPropertyExist(data, "SubGroupCode"))
            {
                // Extracting the SubItemGroupCode from the imported data
                if (data.SubGroupCode != null)
                {
                    subItemGroupCode = data.SubGroupCode.ToString();
                }
            }

            // A row without a usable code is never looked up, so it cannot match an existing
            // record by accident.
            if (string.IsNullOrWhiteSpace(subItemGroupCode))
            {
                return null; // Returning null if no SubItemGroupCode is provided
            }

            // Using SubItemGroupSetupFacade to retrieve the existing SubItemGroup
            return SubItemGroupSetupFacade.Get(subItemGroupCode, null);
        }

        // Overridden GetNewEntity to create a new instance of SubItemGroupDTO
        protected override SubItemGroupDTO GetNewEntity(dynamic data)
        {
            var subItemGroupCode = "";
            // Checking if SubItemGroupCode is available in the imported data
            if (DynamicUtils.IsPropertyExist(data, "SubGroupCode"))
            {
                if (data.SubGroupCode != null)
                {
                    subItemGroupCode = data.SubGroupCode.ToString();
                }
            }

            // Returning null here rejects the row, so a row with no code never becomes a new
            // record either.
            if (string.IsNullOrWhiteSpace(subItemGroupCode))
            {
                return null; // Avoiding the creation of a new SubItemGroupDTO if no code is provided
            }

            // Only an empty instance is created here. The row's values are filled in after this
            // method returns.
            return new SubItemGroupDTO(); // Creating a new instance of SubItemGroupDTO
        }

        // Overridden SaveEntity to handle the saving of SubItemGroupDTO
        protected override BooleanResult SaveEntity(SubItemGroupDTO entityDTO, bool isNew)
        {
            BooleanResult result;

            // isNew picks Add or Update. Update is keyed by SubGroupCode, so a row whose code
            // changed is treated as a different record.
            if (isNew)
            {
                result = SubItemGroupSetupFacade.Add(entityDTO);
            }
            else
            {
                // Using SubItemGroupCode as the unique key to update the existing record
                result = SubItemGroupSetupFacade.Update(entityDTO, entityDTO.SubGroupCode, null);
            }

            return result;
        }

        // Overridden Validate; no checks are performed for SubItemGroupDTO
        protected override string Validate(SubItemGroupDTO entityDTO, int iRow)
        {
            // An empty string means the row passed. Every row with a code gets through to
            // SaveEntity.
            return "";
        }

        // Implemented ExportData to export SubItemGroup data
        public override int ExportData(string fileName, string sheetName, string attachSheetName = null)
        {
            // Fetching all SubItemGroupDTO from the setup facade
            IEnumerable<SubItemGroupDTO> returnList = SubItemGroupSetupFacade.List();

            // Using Mapper to save data to the Excel worksheet
            var mapper = new Mapper();
            // Saves the whole list to the named sheet. Each record goes to a row and its
            // properties become columns.
            mapper.Save(fileName, returnList, sheetName, false, true);

            // Returning the count of SubItemGroups exported
            return returnList.Count();
        }
    }
}
