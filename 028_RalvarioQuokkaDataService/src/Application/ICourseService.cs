/*
 * Declares the course service: the base Course operations plus setting one course's order index by
 * code.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

public  interface ICourseService : IBaseService<Course>
{
    void UpdateOrderIndex(string code, int orderIndex);
    
}
