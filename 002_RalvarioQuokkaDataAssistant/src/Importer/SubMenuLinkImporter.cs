/*
 * Imports submenu link heads from sheet rows and exports heads and details to a workbook, all
 * through SubmenuLinkSetupFacade. ImportData keeps any detail list passed as attachData, then
 * hands the rows to AbstractImporter, whose hooks are overridden here. SaveEntity joins those
 * details to each head by ItemCode before updating. ExportData writes heads and details to two
 * named sheets of one file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Npoi.Mapper;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataAssistant.Models;
using Ralvario.Quokka.DataAssistant.Utils;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.DataAssistant.Importer
{
    public class SubMenuLinkImporter : AbstractImporter<SubmenuLinkHeadDTO>
    {
        [Ninject.Inject]
        public SubmenuLinkSetupFacade SubmenuLinkSetupFacade { get; set; }
        /// <summary>
        /// Filled only when ImportData receives non-null attachData and read by SaveEntity.
        /// </summary>
        private IList<SubmenuLinkDetailDTO> submenuLinkDetailList = null;

        public override ImportResult ImportData(IList<RowInfo<object>> sheetData, object attachData = null)
        {
            if (attachData != null)
                submenuLinkDetailList = (IList<SubmenuLinkDetailDTO>)attachData;
            return base.ImportData(sheetData, attachData);
        }

        protected override SubmenuLinkHeadDTO GetExistEntity(dynamic data)
        {
            string key = "";
            // A missing, null or blank ItemCode yields null, so no facade lookup happens.
            if (DynamicUtils.IsPropertyExist(data, "ItemCode") && (data.ItemCode != null))
                key = data.ItemCode.ToString();
            if (string.IsNullOrWhiteSpace(key))
                return null;
            return SubmenuLinkSetupFacade.GetSubmenuLinkHead(key);
        }

        /// <summary>
        /// Returns a fresh empty DTO only for rows with a non-blank ItemCode, otherwise null.
        /// </summary>
        protected override SubmenuLinkHeadDTO GetNewEntity(dynamic data)
        {
            dynamic dynamic = data;
            string key = "";
            if (DynamicUtils.IsPropertyExist(dynamic, "ItemCode") && (dynamic.ItemCode != null))
                key = data.ItemCode.ToString();
            if (string.IsNullOrWhiteSpace(key))
                return null;
            return new SubmenuLinkHeadDTO();
        }

        protected override BooleanResult SaveEntity(SubmenuLinkHeadDTO entityDTO, bool isNew)
        {
            // Head "A1" receives only detail rows whose ItemCode is "A1"; without a detail list,
            // Items is left as is.
            if (submenuLinkDetailList != null)
                entityDTO.Items = submenuLinkDetailList.Where(x => x.ItemCode == entityDTO.ItemCode).ToList();
            SubmenuLinkSetupFacade.UpdateSubmenuLink(entityDTO);
            // Success is reported unconditionally once UpdateSubmenuLink returns.
            return BooleanResult.Value(true);
        }

        protected override string Validate(SubmenuLinkHeadDTO entityDTO, int iRow)
        {
            return "";
        }

        public override int ExportData(string fileName, string sheetName, string attachSheetName = null)
        {
            var list1 = SubmenuLinkSetupFacade.ListLinkHead();
            var mapper = new Mapper();
            mapper.Save(fileName, list1, sheetName, false, true);
            var list2 = SubmenuLinkSetupFacade.List(); 
            mapper.Save(fileName, list2, attachSheetName, false, true);
            // Total rows written, e.g. 3 heads plus 10 details gives 13.
            return list1.Count() + list2.Count();
        }
    }
}
