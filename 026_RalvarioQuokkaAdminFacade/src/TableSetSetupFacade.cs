/*
 * Admin facade for table sets. It maps layout and aspect DTOs to entities for batch saves, and
 * joins table sets with table pages to supply page descriptions. `ListTableInfo` groups the tables
 * under their pages and computes a display colour for each one from the cached profile setting.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Service;

namespace Ralvario.Quokka.Admin.Facade
{
    public class TableSetSetupFacade : BaseSetupFacade<ITableSetService, TableSetDTO, TableSet>, ISetupFacade<TableSetDTO>
    {
        [Inject]
        public ITablePageService TablePageService { get; set; }

        [Inject]
        public ITableSetService TableSetService { get; set; }
        [Inject]
        public IProfileService ProfileService { get; set; }

        public void SaveTableLayouts(IList<TableLayoutPositionDTO> tableLayouts)
        {
            var dbEntitys = tableLayouts.MapperList<TableLayoutPositionDTO, TableLayout>();
            TableSetService.UpdateTableLayouts(dbEntitys);
        }

        public void BatchSaveTableAspect(IList<TableAspectDTO> tableAspectDTOs)
        {
            var dbEntitys = tableAspectDTOs.MapperList<TableAspectDTO, TableAspect>();
            TableSetService.BatchSaveTableAspect(dbEntitys);
        }

        /// <summary>
        /// Page descriptions are matched by `PageNo` equal to `PageFlag`. A table set with no
        /// matching page keeps whatever `PageFlagDesc` the mapping gave it.
        /// </summary>
        public override IEnumerable<TableSetDTO> List()
        {
            var pages = TablePageService.ListAll();
            var tableSets = base.List();
            foreach (var dto in tableSets)
            {
                // Searches the page list loaded above for each DTO, so the page service is called
                // only once.
                var tablePage = pages.FirstOrDefault(x => x.PageNo == dto.PageFlag);
                if (tablePage != null)
                {
                    dto.PageFlagDesc = tablePage.Description;
                }
            }
            return tableSets;
        }

        /// <summary>
        /// Builds one layout per page, in the order returned by `ListAll`, and includes pages that
        /// have no tables.
        /// </summary>
        public IEnumerable<TablePageLayoutDTO> ListTableInfo()
        {
            var profileRoot = ProfileService.GetProfileRootCache();
            var tablePages = TablePageService.ListAll();
            var allTableSets = TableSetService.ListAll();
            IList<TablePageLayoutDTO> result = new List<TablePageLayoutDTO>();
            foreach (var tablePage in tablePages)
            {
                var pageLayout = tablePage.Mapper<TablePage, TablePageLayoutDTO>();
                foreach (var tableSet in allTableSets.Where(x => x.PageFlag == tablePage.PageNo).ToList())
                {
                    var dto = tableSet.Mapper<TableSet, TableLayoutDTO>();
                    dto.PageFlagDesc = tablePage.Description;
                    // The table status check setting comes from the cached profile root read once
                    // at the start.
                    dto.DisplayBackColor = TableColorRule.GetTableColor(tableSet, false, false, 0, profileRoot.GeneralInfo.CheckTableStatus);
                    pageLayout.AddTableSet(dto);
                }
                result.Add(pageLayout);
            }
            return result;
        }

        public TableSetDTO GetTableSetDTO(string tableNo)
        {
            return TableSetService.GetTableSetByTableNo(tableNo).Mapper<TableSet, TableSetDTO>();
        }
    }
}
