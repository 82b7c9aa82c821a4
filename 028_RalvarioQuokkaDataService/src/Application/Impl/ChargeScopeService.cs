/*
 * Replaces the stored set of charge scopes with the given list in one unit of work. Each scope's
 * model decides how its Frequency string is encoded, and every end time is extended to the last
 * second of its minute.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class ChargeScopeService : BaseService<ChargeScope, IChargeScopeRepository>, IChargeScopeService
    {
        public void SaveScope(IEnumerable<ChargeScopeDTO> chargeScopes)
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                // All existing scopes are removed before the new ones are added, so a null or
                // empty list leaves no scopes.
                GetRepository().RemoveAll();
                if (chargeScopes != null && chargeScopes.Any())
                {
                    foreach (var d in chargeScopes)
                    {
                        var e = d.Mapper<ChargeScopeDTO, ChargeScope>();
                        if (e.Model == ChargeScopeModelEnum.Universal)
                        {
                            // Universal scopes store an empty frequency.
                            e.Frequency = string.Empty;
                        }
                        else if (e.Model == ChargeScopeModelEnum.Week)
                        {
                            if (d.FreDayOfWeekList?.Any() == true)
                            {
                                // Week scopes store the day values as integers separated by
                                // semicolons, so days 1 and 3 become "1;3"; an empty list leaves
                                // the mapped Frequency unchanged.
                                e.Frequency = string.Join(";", d.FreDayOfWeekList.Select(x => (int)x));
                            }
                        }
                        else if (e.Model == ChargeScopeModelEnum.SpecialDate)
                        {
                            // A start or end date at DateTime.MinValue becomes an empty string, so
                            // a scope with only a start date is stored as "yyyy-MM-dd;".
                            var startDate = d.SpecialStartDate.CompareTo(DateTime.MinValue) <= 0
                                ? ""
                                : d.SpecialStartDate.ToString("yyyy-MM-dd");
                            var endDate = d.SpecialEndDate.CompareTo(DateTime.MinValue) <= 0
                                ? ""
                                : d.SpecialEndDate.ToString("yyyy-MM-dd");
                            e.Frequency = startDate + ";" + endDate;
                        }

                        // Adding 59 seconds makes an end time of 18:30:00 into 18:30:59, so the
                        // whole final minute is included.
                        e.EndTime = e.EndTime.AddSeconds(59);
                        GetRepository().Add(e);
                    }
                }

                // Complete runs after both the removal and the inserts, so they are committed
                // together.
                unitOfWork.Complete();
            }
        }
    }
}
