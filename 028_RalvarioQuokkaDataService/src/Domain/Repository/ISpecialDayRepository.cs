/*
 * Extends IBaseRepository for SpecialDay with only a replaceAll that takes a list of SpecialDay
 * entries, inside an unnamed region.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository
{
    public interface ISpecialDayRepository : IBaseRepository<SpecialDay>
    {
        #region
        void replaceAll(List<SpecialDay> specialDays);
        #endregion
    }
}
