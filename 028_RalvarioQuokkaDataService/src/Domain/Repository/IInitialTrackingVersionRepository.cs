/*
 * Extends IBaseRepository for InitialTrackingVersion. Its lookups are keyed by a table name plus
 * either a version string or a long buzId, and there is also a listing that takes no arguments.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository
{
    public interface IInitialTrackingVersionRepository:IBaseRepository<InitialTrackingVersion>
    {
        InitialTrackingVersion GetTrackingVersion(string tableName, string version);
        
        IEnumerable<InitialTrackingVersion> ListWatiInitVersion();
        
        /// <summary>
        /// Unlike GetTrackingVersion, this takes the table name with a long buzId rather than a
        /// version string, and returns a sequence instead of one record.
        /// </summary>
        IEnumerable<InitialTrackingVersion> ListBeforVersion(string tableName, long buzId);
    }
}
