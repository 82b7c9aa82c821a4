/*
 * Keeps local data in step with the tracking center over HTTP. Push sends pending trackingsource
 * rows in batches of 50, each carrying its current table rows as JSON, and marks them synced or
 * failed. Pull stores the center's rows in trackingsync as uncommitted, then acknowledges their
 * ids with a PUT. Commit applies stored rows to local tables one at a time, and clean deletes
 * finished rows of both tables. Every call to the center first passes CanReachCenter, which also
 * sets the request context. Push, commit and clean return true when the caller should run another
 * batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Ninject;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.DataModel.DataSync;
using Ralvario.Quokka.DataSync.Service.Domain.Commands;
using Ralvario.Quokka.DataSync.Service.Domain.Entity;
using Ralvario.Quokka.DataSync.Service.Domain.Repository;

namespace Ralvario.Quokka.DataSync.Service.Application.Impl
{
    /// <summary>
    /// Local changes (trackingsource) are pushed to the tracking center at TrackingServerUrl, changes
    /// made there are pulled into trackingsync, and trackingsync rows are then written into the
    /// local tables.
    /// </summary>
    public class TrackingDataSyncService : ITrackingDataSyncService
    {
        /// <summary>
        /// Tracking rows sent to the center in one request.
        /// </summary>
        const int PUSH_SIZE = 50;

        /// <summary>
        /// Length of the FailMessage columns.
        /// </summary>
        const int FAIL_MESSAGE_LENGTH = 128;

        /// <summary>
        /// Both repositories are set by Ninject property injection and must be present before any
        /// instance method runs.
        /// </summary>
        [Inject]
        public ITrackingSourceRepository TrackingSourceRepository { get; set; }

        [Inject]
        public ITrackingSyncRepository TrackingSyncRepository { get; set; }

        /// <summary>
        /// Path is appended with no separator added, e.g. "/api/tracking/list" directly after
        /// TrackingServerUrl.
        /// </summary>
        private static string TrackingUrl(string path) => $"{QuokkaStaticConfig.Settings.TrackingServerUrl}{path}";

        /// <summary>
        /// A blank token sends no Token header at all, rather than an empty one.
        /// </summary>
        private static IDictionary<string, string> TokenHeader()
        {
            var headers = new Dictionary<string, string>();
            var token = TokenGenerator.GetToken();
            if (!string.IsNullOrWhiteSpace(token))
            {
                headers.Add("Token", token);
            }
            return headers;
        }

        private static bool CanReachCenter()
        {
            // The ?. also covers null Settings; either way no request is attempted.
            if (string.IsNullOrWhiteSpace(QuokkaStaticConfig.Settings?.TrackingServerUrl))
            {
                return false;
            }
            // Side effect on every center call: the merchant and branch ids are set on
            // RequestContext before the request.
            RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            return true;
        }

        private static string Cut(string message)
        {
            message ??= "";
            // Null becomes empty, and a 200-character message keeps its first 128 characters.
            return message.Length > FAIL_MESSAGE_LENGTH ? message.Substring(0, FAIL_MESSAGE_LENGTH) : message;
        }

        /// <summary>
        /// Writes one pending tracking row, as it would be sent, to the log.
        /// </summary>
        public void JsonTest()
        {
            // Goes through ListTrackingSourceToDo, so a row whose table cannot be read is also
            // marked failed here.
            var json = JsonConvert.SerializeObject(ListTrackingSourceToDo(1));
            LogHelper.Info(json);
        }

        public bool PullSyncData()
        {
            if (!CanReachCenter())
            {
                return false;
            }
            var resp = new HttpHelper<List<TrackingSyncDTO>>().HTTPGet(TrackingUrl("/api/tracking/list"), null, TokenHeader());
            if (!resp.isSuccess())
            {
                LogHelper.Info($"Pull tracking data failed: {resp.Message}");
                // Any failed pull clears the token cache as well as logging.
                TokenGenerator.ClearTokenCache();
                return false;
            }
            // An empty pull returns false just as a failed one does.
            if (resp.Data == null || !resp.Data.Any())
            {
                return false;
            }
            // Rows are stored before the acknowledgement. If storing throws, no PUT is sent.
            AddTrackingSyncList(resp.Data);
            var ids = new ItemListRecord<TrackingSyncIdDTO>
            {
                RecordList = resp.Data.Select(x => new TrackingSyncIdDTO { BuzId = x.BuzId.ToString() }).ToList()
            };
            var notify = new HttpHelper<bool>().HTTPJsonPut(TrackingUrl("/api/tracking/list"), ids, TokenHeader());
            // True only when the center accepted the acknowledgement; the rows are already stored
            // either way.
            return notify.isSuccess();
        }

        public bool PushTrackSync()
        {
            if (!CanReachCenter())
            {
                return false;
            }
            var todo = ListTrackingSourceToDo(PUSH_SIZE);
            if (!todo.Any())
            {
                return false;
            }
            // Ids are taken before the post so the same batch is marked whatever the outcome.
            var ids = todo.Select(x => x.BuzId.ToString()).ToList();
            var body = new ItemListRecord<TrackingSyncDTO> { RecordList = todo };
            var resp = new HttpHelper<bool>().HTTPJsonPost(TrackingUrl("/api/tracking/list"), body, TokenHeader());
            if (!resp.isSuccess())
            {
                // A failed post marks the whole batch failed with the shortened message.
                TrackingSourceRepository.UpdateSyncFail(ids, Cut(resp.Message));
                TokenGenerator.ClearTokenCache();
                return false;
            }
            TrackingSourceRepository.UpdateSyncSuccess(ids);
            // True only for a full batch of 50. Rows dropped for read errors shrink the count, so
            // such a batch returns false.
            return todo.Count >= PUSH_SIZE;
        }

        public void AddTrackingSyncList(IEnumerable<TrackingSyncDTO> trackingSyncs)
        {
            // Null input writes nothing.
            if (trackingSyncs == null)
            {
                return;
            }
            // One timestamp is shared by the whole batch.
            var createAt = DateUtils.UtcTime;
            var entities = trackingSyncs.MapperList<TrackingSyncDTO, TrackingSync>();
            foreach (var entity in entities)
            {
                // Every row is stored as not committed, with a fresh id, in a single AddBatch
                // call.
                entity.CommitStatus = false;
                entity.CreateAt = createAt;
                entity.AutoSetupID();
            }
            TrackingSyncRepository.AddBatch(entities);
        }

        public IEnumerable<BranchIdentifier> ListTrackingBranchs()
        {
            return TrackingSyncRepository.ListTrackingBranchs();
        }

        /// <summary>
        /// Each pending row carries the current content of the rows it names as JSON; a delete
        /// carries none. A row whose table cannot be read is marked failed and left out.
        /// </summary>
        public IList<TrackingSyncDTO> ListTrackingSourceToDo(int take)
        {
            var result = new List<TrackingSyncDTO>();
            foreach (var source in TrackingSourceRepository.ListTrackingSourceToDo(take))
            {
                var dto = source.Mapper<TrackingSource, TrackingSyncDTO>();
                // Deletes carry no row content, so their tables are not read.
                if (source.OperateType != DataOperateType.Delete)
                {
                    try
                    {
                        dto.RowsData = JsonConvert.SerializeObject(TrackingSourceRepository.ListTableData(source));
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error($"Read tracking rows of {source.TableName} failed", ex);
                        // Only this row is marked failed; continue lets the rest of the batch
                        // still be sent.
                        TrackingSourceRepository.UpdateSyncFail(new[] { source.BuzId.ToString() }, Cut(ex.Message));
                        continue;
                    }
                }
                result.Add(dto);
            }
            return result;
        }

        public void UpdateSyncSuccess(IEnumerable<string> listIds)
        {
            TrackingSourceRepository.UpdateSyncSuccess(listIds);
        }

        /// <summary>
        /// Returns true when a full batch was read and at least one row of it was written, so the
        /// caller may go on with the next batch.
        /// </summary>
        public bool CommitTrackingSync(int take)
        {
            var todo = TrackingSyncRepository.ListTrackingSyncToDo(take).ToList();
            var committed = 0;
            foreach (var trackingSync in todo)
            {
                try
                {
                    // Blank RowsData gives an empty list, so deletes skip JSON parsing.
                    var rows = string.IsNullOrWhiteSpace(trackingSync.RowsData)
                        ? new List<Dictionary<string, object>>()
                        : JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(trackingSync.RowsData);
                    // An OperateType other than these three writes nothing but is still marked
                    // synced below.
                    switch (trackingSync.OperateType)
                    {
                        case DataOperateType.Insert:
                            TrackingSyncRepository.InsertRowsData(trackingSync, rows);
                            break;
                        case DataOperateType.Update:
                            TrackingSyncRepository.UpdateRowsData(trackingSync, rows);
                            break;
                        case DataOperateType.Delete:
                            TrackingSyncRepository.DeleteRowsData(trackingSync);
                            break;
                    }
                    // A null message is recorded on success. A failure of any step above, parsing
                    // included, goes to the catch instead.
                    TrackingSyncRepository.UpdateSyncSuccess(trackingSync.BuzId, null);
                    committed++;
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"Commit tracking row {trackingSync.BuzId} of {trackingSync.TableName} failed", ex);
                    // One row's failure is recorded on it and the loop goes on with the next row.
                    trackingSync.FailMessage = Cut(ex.Message);
                    TrackingSyncRepository.UpdateSyncFail(trackingSync);
                }
            }
            // With take 100: 100 read and 3 written gives true; 100 read with none written gives
            // false; 40 read gives false.
            return todo.Count >= take && committed > 0;
        }

        /// <summary>
        /// Removes synced trackingsource and committed trackingsync rows; true while any were left
        /// to remove.
        /// </summary>
        public bool CleanTrackingData(int take, DateTime operateEndAt)
        {
            // Ids are boxed to object to match RemoveByIds; each table is removed only when it has
            // ids.
            var sourceIds = TrackingSourceRepository.ListTrackingSourceDone(take, operateEndAt).Select(x => (object)x.BuzId).ToList();
            if (sourceIds.Any())
            {
                TrackingSourceRepository.RemoveByIds(sourceIds);
            }
            var syncIds = TrackingSyncRepository.ListTrackingSyncDone(take, operateEndAt).Select(x => (object)x.BuzId).ToList();
            if (syncIds.Any())
            {
                TrackingSyncRepository.RemoveByIds(syncIds);
            }
            // True if either table had rows removed in this pass.
            return sourceIds.Any() || syncIds.Any();
        }

        /// <summary>
        /// Records every entity as an insert, so the whole table is sent by the next push.
        /// </summary>
        public bool InitTackingSource(string tableName, string tableId, string parentTableId, IList<AbstractBaseEntity> entityList)
        {
            // Null or empty input returns false and writes nothing.
            if (entityList == null || !entityList.Any())
            {
                return false;
            }
            var operateAt = DateUtils.UtcTime;
            var sources = new List<TrackingSource>();
            foreach (var entity in entityList)
            {
                var source = new TrackingSource
                {
                    TableName = tableName,
                    TableId = tableId,
                    TableParentId = string.IsNullOrWhiteSpace(parentTableId) ? null : parentTableId,
                    DataId = PropertyValue(entity, tableId),
                    DataParentId = string.IsNullOrWhiteSpace(parentTableId) ? null : PropertyValue(entity, parentTableId),
                    OperateType = DataOperateType.Insert,
                    OperateAt = operateAt
                };
                source.AutoSetupID();
                sources.Add(source);
            }
            // Result of the single batch insert; all rows share one OperateAt.
            return TrackingSourceRepository.BatchAdd(sources);
        }

        private static string PropertyValue(object entity, string name)
        {
            // Finds the property by name ignoring case; if names differ only in case, the first
            // returned wins. No match or a null value gives null.
            var property = entity.GetType().GetProperties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            return property?.GetValue(entity)?.ToString();
        }

        public IList<CommandControlDTO> GetInitCommandFromRemote(int type)
        {
            if (!CanReachCenter())
            {
                return new List<CommandControlDTO>();
            }
            // The type goes as a query object. Failures log, clear the token cache and give an
            // empty list.
            var resp = new HttpHelper<List<CommandControlDTO>>().HTTPGet(TrackingUrl("/api/data/commands"), new { type }, TokenHeader());
            if (!resp.isSuccess())
            {
                LogHelper.Info($"Get init commands failed: {resp.Message}");
                TokenGenerator.ClearTokenCache();
                return new List<CommandControlDTO>();
            }
            // Never returns null, even when the response has no data.
            return resp.Data ?? new List<CommandControlDTO>();
        }

        public bool UpdateCommandFromRemote(UpdateCommandStatusReq req)
        {
            if (!CanReachCenter())
            {
                return false;
            }
            // Unlike the other calls, a failed post here is neither logged nor clears the token
            // cache.
            var resp = new HttpHelper<bool>().HTTPJsonPost(TrackingUrl("/api/data/commands"), req, TokenHeader());
            return resp.isSuccess();
        }
    }
}
