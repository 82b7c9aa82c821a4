using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Service.Application;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Facade
{
    /// <summary>
    /// 初始化门面.
    /// </summary>
    public class SyncInitFacade
    {
        /// <summary>
        /// 初始化库仓储.
        /// </summary>
        [Inject]
        public IInitialDataRepository InitialDataRepository { get; set; }

        /// <summary>
        /// 同步数据表仓储.
        /// </summary>
        [Inject]
        public ISyncDataTableRepository SyncDataTableRepository { get; set; }

        /// <summary>
        /// 同步数据表服务.
        /// </summary>
        [Inject]
        public ISyncDataTableService SyncDataTableService { get; set; }


        /// <summary>
        ///  初始化库.
        /// </summary>
        public void InitialSyncDb()
        {
            this.InitialDataRepository.CreateInitTable();
        }

        /// <summary>
        /// 初始化表.
        /// </summary>
        public void InitialSyncTable()
        {
            // Adds one SyncDataTable row for each business table not yet registered; running it
            // again adds nothing for tables already present.
            foreach (var tableName in this.InitialDataRepository.AllDBName())
            {
                // The sync bookkeeping tables, logs and diagnostics tables are never registered
                // themselves.
                if (tableName == "SyncDataTable" || tableName == "SyncTableLog" || tableName == "TrackingSync" ||
                    tableName == "TrackingSource" || tableName == "SyncChangeDataTable" || tableName == "EftLog"|| tableName == "sysdiagrams" || tableName=="OnlineOrderReceiver"|| tableName == "SysLog")
                {
                    continue;

                }

                // Skipping tables already registered avoids duplicate rows and keeps their
                // existing status and init time.
                if (this.SyncDataTableService.IsInitialTableExist(tableName))
                {
                    continue;
                }

                // New entries start with status 0 and no init time, ready from now.
                var initTble = new SyncDataTable() { DataReadyTime = System.DateTime.Now, Status = 0, SyncInitTime = null, TableName = tableName };
                this.SyncDataTableRepository.Add(initTble);
            }



        }

        /// <summary>
        /// 创建触发器以及主键.
        /// </summary>
        /// <param name="tableName">表名.</param>
        public void CreateTriggerAndPId(string tableName)
        {

            // Only registered tables get a key and trigger; unknown names are ignored.
            if (!this.SyncDataTableService.IsInitialTableExist(tableName))
            {
                return;
            }
            this.InitialDataRepository.CreateTableKey(tableName);
            // The trigger is dropped before it is created, so calling this again replaces it
            // instead of failing on a duplicate.
            this.InitialDataRepository.RemoveTrigger(tableName);
            this.InitialDataRepository.CreateTrigger(tableName);
        }

        /// <summary>
        /// 创建触发器以及主键. With recreateTrigger (a forced init run) the table's sync trigger is
        /// dropped and built again, as above; without it the key and trigger are only created, for
        /// a table that has no sync trigger yet.
        /// </summary>
        public void CreateTriggerAndPId(string tableName, bool recreateTrigger)
        {
            if (recreateTrigger)
            {
                CreateTriggerAndPId(tableName);
                return;
            }
            if (!this.SyncDataTableService.IsInitialTableExist(tableName))
            {
                return;
            }
            this.InitialDataRepository.CreateTableKey(tableName);
            this.InitialDataRepository.CreateTrigger(tableName);
        }

        /// <summary>
        /// Gives the sync jobs the merchant and branch of the server's profile, and marks them
        /// ready when the sync tables are in place.
        /// </summary>
        public static void initKangarooConfig()
        {
            KangarooConfig.MerchantId = Ralvario.Quokka.Common.Config.QuokkaStaticConfig.MerchantId;
            KangarooConfig.BranchId = Ralvario.Quokka.Common.Config.QuokkaStaticConfig.BranchId;
            KangarooConfig.Is_Initialized = StaticUtility.Kernel.Get<Ralvario.Kangaroo.Sync.Repository.SyncInitialDataRepository>().CheckIsInitialized();
        }
    }
}
