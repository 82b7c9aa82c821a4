/*
 * Extends IBaseRepository for Course with one write that sets a course's order index, identified
 * by its code.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface ICourseRepository : IBaseRepository<Course>
{
      void UpdateOrderIndex(string code, int orderIndex);
}
