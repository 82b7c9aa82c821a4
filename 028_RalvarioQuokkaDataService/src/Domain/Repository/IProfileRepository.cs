/*
 * Extends IBaseRepository for Profile with a read of the database's current time, a replaceAll
 * from a list, and a RemoveAll with no arguments.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository
{
    public interface IProfileRepository : IBaseRepository<Profile>
    {
        DateTime GetDBCurrentTime();
        void replaceAll(List<Profile> profiles);
        
        void RemoveAll();
    }
}
