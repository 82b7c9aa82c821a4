/*
 * Admin setup facade for machines that keeps each machine's table-group link rows in step with the
 * machine record. List and Get map machine entities to DTOs, attach link DTOs, and fill each
 * link's table page description by matching PageNo to TablePageNo. Writes send the machine row
 * through the base facade and the links through MachineLinkTableGroupService. Links are replaced
 * as a whole: all rows for the MachineID are removed, then one row is added per DTO item.
 */
using Ninject;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade
{
    public class MachineSetupFacade : BaseSetupFacade<IMachineService, MachineDTO, Machine>, ISetupFacade<MachineDTO>
    {
        [Inject]
        public IMachineLinkTableGroupService MachineLinkTableGroupService { get; set; }
        [Inject]
        public ITablePageService TablePageService { get; set; }

        public override IEnumerable<MachineDTO>	List()
        {
            // Machines, link rows and table pages are each loaded once and joined in memory rather
            // than queried per machine. With no machines or no link rows, the mapped list is
            // returned without links attached.
            var machineDtoResults = EntityUtils.MapperList<Machine, MachineDTO>(GetService().ListAll(true));
            if (machineDtoResults != null && machineDtoResults.Any())
            {
                var linkTableGroupResults = MachineLinkTableGroupService.ListAll(true);
                if (linkTableGroupResults != null && linkTableGroupResults.Any())
                {
                    var tablePageResults = TablePageService.ListAll(true);
                    foreach (var machine in machineDtoResults)
                    {
                        // A machine with no matching link rows keeps LinkTableGroupList as mapped.
                        var items = linkTableGroupResults.Where(x => x.MachineID == machine.MachineID);
                        if (items != null && items.Any())
                        {
                            machine.LinkTableGroupList = EntityUtils.MapperList<MachineLinkTableGroup, MachineLinkTableGroupDTO>(items).ToList();
                            foreach (var item in machine.LinkTableGroupList)
                            {
                                // TablePageDesc stays null when no table page has a matching
                                // PageNo.
                                item.TablePageDesc = tablePageResults.FirstOrDefault(x => x.PageNo == item.TablePageNo)?.Description;
                            }
                        }
                    }
                }
            }
            return machineDtoResults;
        }

        public override MachineDTO Get(string entityKey, string parentId = null)
        {
            var result = base.Get(entityKey, parentId);

            if (result != null)
            {
                // Unlike List, only this machine's link rows are read, and only the table pages
                // they reference are fetched, with page numbers passed as strings.
                var linkTableGroupResults = MachineLinkTableGroupService.ListByParentId(result.MachineID);
                if (linkTableGroupResults != null && linkTableGroupResults.Any())
                {
                    var tablePageResults = TablePageService.ListByIds(linkTableGroupResults.Select(x => x.TablePageNo.ToString()));
                    result.LinkTableGroupList = EntityUtils.MapperList<MachineLinkTableGroup, MachineLinkTableGroupDTO>(linkTableGroupResults).ToList();
                    foreach (var item in result.LinkTableGroupList)
                    {
                        item.TablePageDesc = tablePageResults.FirstOrDefault(x => x.PageNo == item.TablePageNo)?.Description;
                    }
                }
            }

            return result;
        }

        public override BooleanResult Add(MachineDTO setupDTO)
        {
            var insertEntity = EntityUtils.Mapper<MachineDTO, Machine>(setupDTO);
            // The duplicate check runs only when mapping produced an entity. On a duplicate
            // nothing is written and message QKM0056 is returned.
            if (insertEntity != null && this.Exist(insertEntity))
            {
                return BooleanResult.Value(false, Common.Config.QuokkaMessage.GetMessage(Common.QuokkaMessageType.QKM0056));
            }

            var linkItems = setupDTO.LinkTableGroupList;
            if (linkItems != null && linkItems.Any())
            {
                // Links are written before the machine row, and only when the DTO carries at least
                // one. Existing rows for this MachineID are cleared first, so items with
                // TablePageNo 1 and 4 leave exactly two rows, each stamped with the current local
                // time.
                MachineLinkTableGroupService.RemoveByParentId(setupDTO.MachineID);

                foreach (var linkItem in setupDTO.LinkTableGroupList)
                {
                    var entity = new MachineLinkTableGroup
                    {
                        MachineID = setupDTO.MachineID,
                        TablePageNo = linkItem.TablePageNo,
                        OperatedAt = DateUtils.LocalTime
                    };
                    MachineLinkTableGroupService.Add(entity);
                }
            }

            return GetService().Add(insertEntity);
        }


        public override BooleanResult Update(MachineDTO setupDTO, string entityKey, string parentId = null)
        {
            var result = base.Update(setupDTO, entityKey, parentId);
            if (result.Result)
            {
                // Links are touched only after the base update succeeds. The removal runs even
                // when the DTO list is null or empty, so an update with no items clears all links,
                // unlike Add.
                MachineLinkTableGroupService.RemoveByParentId(setupDTO.MachineID);

                var linkItems = setupDTO.LinkTableGroupList;
                if (linkItems != null && linkItems.Any())
                {
                    foreach (var linkItem in setupDTO.LinkTableGroupList)
                    {
                        var entity = new MachineLinkTableGroup
                        {
                            MachineID = setupDTO.MachineID,
                            TablePageNo = linkItem.TablePageNo,
                            OperatedAt = DateUtils.LocalTime
                        };
                        MachineLinkTableGroupService.Add(entity);
                    }
                }
            }

            return result;
        }


        public override BooleanResult DeleteEntity(Machine entity)
        {
            var result = base.DeleteEntity(entity);
            if (result.Result)
            {
                // Link rows are removed only when the machine delete reports success.
                MachineLinkTableGroupService.RemoveByParentId(entity.MachineID);
            }
            return result;
        }
    }
}
