/*
 * Runs database initialisation in two steps: first the upgrade repository's InitialDB, then
 * seeding of two system parameters. Each parameter is looked up by its code and added only when it
 * is absent, so repeated runs leave existing values as they are.
 */
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using Ralvario.Kangaroo.Sync.Common.Config;

namespace Ralvario.Kangaroo.Sync.Service.Application.impl
{
    /// <summary>
    /// 数据库升级应用
    /// </summary>
    public class SyncUpgradeService : ISyncUpgradeService
    {
        [Ninject.Inject]
        public ISyncUpgradeRepository UpgradeRepository { get; set; }

        [Ninject.Inject]
        public ISyncSysParameterRepository SysParameterRepository { get; set; }

        /// <summary>
        /// 初始化数据库
        /// </summary>
        public void InitialDB()
        {
            UpgradeRepository.InitialDB();
            InitSysParamter();
        }

        /// <summary>
        /// 初始化 SysParameter
        /// </summary>
        private void InitSysParamter()
        {
            // The backup-table list is seeded from KangarooConstant.BACKUP_TABLES only on first
            // creation; an existing row is not refreshed if the constant later differs.
            if (SysParameterRepository.GetById("backup_db_script_tables_20240224") == null)
            {
                var p = new SysParameter();
                p.ParamCode = "backup_db_script_tables_20240224";
                p.ParamType = SysParamTypeEnum.None;
                p.ParamValue = KangarooConstant.BACKUP_TABLES;
                p.Notes = "脚本备份表";
                // MarkNew flags the entity as new before it is handed to Add.
                p.MarkNew();
                SysParameterRepository.Add(p);
            }

            // This code is created with an empty value when it is missing.
            if (SysParameterRepository.GetById("SYNC_QUARTZ_RECORD_PARAMCODE") == null)
            {
                var p = new SysParameter();
                p.ParamCode = "SYNC_QUARTZ_RECORD_PARAMCODE";
                p.ParamType = SysParamTypeEnum.None;
                p.ParamValue = "";
                p.Notes = "同步工具job执行记录";
                p.MarkNew();
                SysParameterRepository.Add(p);
            }
        }
    }
}
