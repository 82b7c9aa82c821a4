/*
 * Imports and exports course records through the injected CourseSetupFacade by overriding the
 * hooks of AbstractImporter. A row is usable only when it has a CourseCode property that is
 * non-null and not blank. That code is used to look up an existing course or to allow a new one.
 * Saving then adds the course or updates it by the same code.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.DataAssistant.Utils;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Admin.Facade;
using Npoi.Mapper;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Ninject;

namespace Ralvario.Quokka.DataAssistant.Importer
{
    public class CourseImporter : AbstractImporter<CourseDTO>
    {
        [Inject]
        public CourseSetupFacade? CourseSetupFacade { get; set; }

        /// <summary>
        /// Returns null without calling the facade when no usable code exists; for example, a
        /// CourseCode of "  " gives null.
        /// </summary>
        protected override CourseDTO? GetExistEntity(dynamic data)
        {
            string key = "";

            if (DynamicUtils.IsPropertyExist(data, "CourseCode"))
            {
                if (data.CourseCode != null)
                {
                    key = data.CourseCode.ToString();
                }
            }

            if (string.IsNullOrWhiteSpace(key))
            {
                return null;
            }

            return CourseSetupFacade.Get(key);
        }

        /// <summary>
        /// Uses the same CourseCode check as GetExistEntity and returns an empty CourseDTO; no
        /// fields are filled here.
        /// </summary>
        protected override CourseDTO? GetNewEntity(dynamic data)
        {
            string key = "";

            if (DynamicUtils.IsPropertyExist(data, "CourseCode"))
            {
                if (data.CourseCode != null)
                {
                    key = data.CourseCode.ToString();
                }
            }

            if (string.IsNullOrWhiteSpace(key))
            {
                return null;
            }

            return new CourseDTO();
        }

        protected override BooleanResult SaveEntity(CourseDTO entityDTO, bool isNew)
        {
            if (isNew)
            {
                return CourseSetupFacade.Add(entityDTO);
            }
            else
            {
                // The update is keyed by the DTO's own CourseCode.
                return CourseSetupFacade.Update(entityDTO, entityDTO.CourseCode);
            }
        }

        protected override string Validate(CourseDTO entityDTO, int iRow)
        {
            // Returns an empty string for every row, so no checks are made here.
            return "";
        }

        public override int ExportData(string fileName, string sheetName, string? attachSheetName = null)
        {
            var list = CourseSetupFacade.List();
            var mapper = new Mapper();
            mapper.Save<CourseDTO>(fileName, list, sheetName, false, true);
            // The return value is the number of listed courses written to the sheet.
            return list.Count();
        }

    }
}
