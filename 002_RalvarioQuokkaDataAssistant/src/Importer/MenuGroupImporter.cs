/*
 * Imports and exports menu groups through the menu group setup facade, matching rows by their Code
 * value. Existing groups are looked up by code, a new empty DTO is produced only when a code is
 * present, and saving adds or updates depending on the isNew flag. Export writes the facade's full
 * list to one sheet.
 */
using Ralvario.Quokka.Admin.Facade;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.DataAssistant.Utils;
using Npoi.Mapper;
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.DataAssistant.Importer
{
	public class MenuGroupImporter : AbstractImporter<MenuGroupDTO>
	{
		#region IOC

		[Inject]
		public MenuGroupSetupFacade MenuGroupSetupFacade { get; set; }

		#endregion IOC

		#region Method

		protected override MenuGroupDTO GetExistEntity(dynamic data)
		{
			string code = "";

			// A row with no Code property, or with a null or blank code, returns null and skips
			// the lookup.
			if (DynamicUtils.IsPropertyExist(data, "Code"))
			{
				if (data.Code != null)
					code = data.Code.ToString();
			}

			if (string.IsNullOrWhiteSpace(code))
				return null;

			return MenuGroupSetupFacade.Get(code);
		}

		protected override MenuGroupDTO GetNewEntity(dynamic data)
		{
			string code = "";

			if (DynamicUtils.IsPropertyExist(data, "Code"))
			{
				if (data.Code != null)
					code = data.Code.ToString();
			}

			// A blank code yields null instead of a new DTO, so rows without a code create
			// nothing.
			if (string.IsNullOrWhiteSpace(code))
				return null;

			return new MenuGroupDTO();
		}

		protected override BooleanResult SaveEntity(MenuGroupDTO entityDTO, bool isNew)
		{
			BooleanResult res = null;

			if (isNew)
				res = MenuGroupSetupFacade.Add(entityDTO);
			else
				res = MenuGroupSetupFacade.Update(entityDTO, entityDTO.Code);

			return res;
		}

		protected override string Validate(MenuGroupDTO entityDTO, int iRow)
		{
			// Every row gets the same empty message, since no checks are made here.
			return "";
		}

		public override int ExportData(string fileName, string sheetName, string attachSheetName = null)
		{
            IEnumerable<MenuGroupDTO> entityDTOs = MenuGroupSetupFacade.List();
            new Mapper().Save(fileName, entityDTOs, sheetName, false, true);
            // The count returned is the number of groups taken from the facade list.
            return entityDTOs.Count();
        }

		#endregion Method
	}
}
