/*
 * Replaces all special days wholesale: UpdateList removes every stored special day by its start
 * and end dates, then adds each supplied DTO as a new entity.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Admin.Facade
{
    public class SpecialDaySetupFacade : BaseSetupFacade<ISpecialDayService, SpecialDayDTO, SpecialDay>, ISetupFacade<SpecialDayDTO>
    {
        public void UpdateList(IList<SpecialDayDTO> specialDayDTOs)
        {
            //清理所有的对应关系
            IEnumerable<SpecialDay> oldSpecialDays = this.GetService().ListAll();
            // Every old record is removed before any new one is added, and removal is keyed on the
            // date pair. An empty input list therefore leaves no special days stored.
            foreach (SpecialDay oldSpecialDay in oldSpecialDays)
            {
                this.GetService().RemoveById(oldSpecialDay.SpecialStartDate, oldSpecialDay.SpecialEndDate);
            }
            //保存新的数据
            foreach (SpecialDayDTO tableType in specialDayDTOs)
            {
                SpecialDay specialDay = EntityUtils.Mapper<SpecialDayDTO, SpecialDay>(tableType);
                this.GetService().Add(specialDay);
            }
        }
    }
}
