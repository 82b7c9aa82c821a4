/*
 * Initialises the database through the upgrade repository, then seeds the system parameters the
 * service expects, inserting each one only when its code is not stored yet. Ninject injects both
 * repositories as properties, so they stay null if the class is created without the container.
 */
using Ninject;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Service.Application;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Service.Application.impl
{
    public class UpgradeService : IUpgradeService
    {
        [Inject]
        public IUpgradeRepository UpgradeRepository { get; set; }

        [Inject]
        public ISysParameterRepository SysParameterRepository { get; set; }

        public void InitialDB()
        {
            UpgradeRepository.InitialDB();

            // Seeding comes after the schema step, so the parameter lookups run only once
            // UpgradeRepository.InitialDB has finished.
            InitSysParamter();
        }

        private void InitSysParamter()
        {
            // Existing rows are left untouched, so running this again keeps any edited value
            // instead of resetting it.
            var backupDbScriptTables = SysParameterRepository.GetById("backup_db_script_tables");
            if (backupDbScriptTables == null)
            {
                var param = new SysParameter();
                param.ParamCode = "backup_db_script_tables";
                param.ParamType = SysParamTypeEnum.None;
                param.ParamValue = KangarooConstant.BACKUP_TABLES;
                param.Notes = "脚本备份表";
                param.MarkNew();

                SysParameterRepository.Add(param);
            }
            if (SysParameterRepository.GetById("SYNC_QUARTZ_RECORD_PARAMCODE") == null)
            {
                var param = new SysParameter();
                param.ParamCode = "SYNC_QUARTZ_RECORD_PARAMCODE";
                param.ParamType = SysParamTypeEnum.None;
                param.ParamValue = "";
                param.Notes = "同步工具job执行记录";
                param.MarkNew();

                SysParameterRepository.Add(param);
            }
        }
    }
}
