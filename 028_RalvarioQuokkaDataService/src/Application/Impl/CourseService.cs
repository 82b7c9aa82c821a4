/*
 * Adds to the course base service one call that passes a course code and its new order index
 * directly to the repository's UpdateOrderIndex.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class CourseService : BaseService<Course, ICourseRepository>, ICourseService
    {
        public void UpdateOrderIndex(string code, int orderIndex)
        {
            GetRepository().UpdateOrderIndex(code, orderIndex);
        }
    }
}
