/*
 * Records and tracks per-table initialization state for a given version. CheckAndSaveInitTable
 * inserts an Init record for each table lacking one for that version. ListWatiInitVersion passes
 * the repository's pending list through unchanged. UpdateAllInitSuccess marks every record the
 * repository lists for a table and id as Success. All three work only through the repository,
 * which Ninject fills by property injection, so it must be set before any call.
 */
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class InitialTrackingVersionService : IInitialTrackingVersionService
    {
        [Inject]
        public IInitialTrackingVersionRepository InitialTrackingVersionRepository { get; set; }
        /// <summary>
        /// Adds nothing for tables that already have a record for this version, so calling it again
        /// with the same list creates no new rows.
        /// </summary>
        public void CheckAndSaveInitTable(IEnumerable<string> tableList, string version)
        {
            foreach (var table in tableList)
            {
                var entity = InitialTrackingVersionRepository.GetTrackingVersion(table, version);
                if (entity == null)
                {
                    entity = new InitialTrackingVersion()
                    {
                        BuzId = IdUtil.GetNextSnowflakeID(),
                        TableName = table,
                        Version = version,
                        Status = InitialTrackingStatusEnum.Init,
                        CreatedAt = DateUtils.LocalTime,
                        UpdatedAt = DateUtils.LocalTime,
                    };

                    InitialTrackingVersionRepository.Add(entity);
                }
            }
        }

        public IEnumerable<InitialTrackingVersion> ListWatiInitVersion()
        {
            return InitialTrackingVersionRepository.ListWatiInitVersion();
        }

        public void UpdateAllInitSuccess(string tableName, long buzId)
        {
            // The repository decides which records qualify; each one is stamped with InitedAt and
            // saved by its BuzId.
            var listInitVersion=InitialTrackingVersionRepository.ListBeforVersion(tableName,buzId);
            foreach (var item in listInitVersion)
            {
                item.Status = InitialTrackingStatusEnum.Success;
                item.InitedAt =DateUtils.LocalTime;
                InitialTrackingVersionRepository.UpdateById(item, item.BuzId.ToString());
            }
        }
    }
}
