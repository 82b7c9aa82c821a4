using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Respository;
using System.Collections.Generic;

namespace Ralvario.Quokka.Product.Repository
{
    /// <summary>
    /// Holds named time windows that switch a menu group on.
    /// </summary>
    public class MenuGroupTimesRepository:BaseRepository<MenuGroupTimes>, IMenuGroupTimesRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "BuzId","TimeName","StartTime","EndTime","Mode","Frequency","MenuGroupCode","CreatedAt","UpdatedAt"};
        }

        public IEnumerable<MenuGroupTimes> listValidGroupByTime(string currentTime)
        {
            using (var context = GetDbConnection())
            {
                // Times are compared as strings, so every value must use the same zero-padded
                // format. A window with a start later than its end wraps past midnight, for
                // example 22:00 to 02:00 matches 23:30 and 01:00. The merchant filter is added
                // after the bracketed OR groups, so it applies to both.
                var sql = $@"select {GetColumns()} from {GetTableName()} where ((StartTime<=@CurrentTime and EndTime>=@CurrentTime) 
                    or (StartTime > EndTime and(StartTime <= @CurrentTime or EndTime >= @CurrentTime))) {GetMerSqlCon()}";

                return context.Query<MenuGroupTimes>(sql, new { CurrentTime = currentTime});

            }
        }
    }
}
