/*
 * Replaces the whole stored set of special days with the given list inside one unit of work. Every
 * existing record is listed first, then each is removed by its start and end dates, and then each
 * new item is added.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class SpecialDayService : BaseService<SpecialDay, ISpecialDayRepository>, ISpecialDayService
    {
        public void SaveList(IList<SpecialDay> list)
        {
            var specialDays = GetRepository().ListAll();
            using (var uow = new UnitOfWork())
            {
                foreach (var specialDay in specialDays)
                {
                    GetRepository().RemoveById(specialDay.SpecialStartDate, specialDay.SpecialEndDate);
                }
                foreach (var day in list)
                {
                    GetRepository().Add(day);
                }
                // Reached only when every remove and add has run without throwing.
                uow.Complete();
            }
        }
    }
}
