/*
 * Stores courses keyed by CourseCode and lets callers change just the OrderIndex of one course.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Dapper;

namespace Ralvario.Quokka.Data.Repository
{
    public class CourseRepository : BaseRepository<Course>, ICourseRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
                 "CourseCode",
                 "Description1",
                 "Description2",
                 "OrderIndex"
            };
        }

        public void UpdateOrderIndex(string code, int orderIndex)
        {
            // The code is used as the row id and only OrderIndex is set. The bool that the base
            // call returns is discarded.
            base.UpdatePartialById(code, new string[] { nameof(Course.OrderIndex) }, new { @OrderIndex = orderIndex });
        }
    }
}
