/*
 * Groups database maintenance entry points for setup and upgrade. Backup, structure upgrade and
 * data clearing pass straight to the upgrade service. CheckInitialData seeds default data by
 * calling each data service's own CheckInitialData in a fixed order, logging before every step.
 */
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Infrastructure.Platform.Service.Sequence;

namespace Ralvario.Quokka.Facade.General
{
    public class UpgradeFacade
    {
        [Ninject.Inject]
        public IUpgradeService UpgradeService { get; set; }

        [Ninject.Inject]
        public IProfileService ProfileService { get; set; }

        [Ninject.Inject]
        public ITablePageService TablePageService { get; set; }

        [Ninject.Inject]
        public ITableSetService TableSetService { get; set; }

        [Ninject.Inject]
        public IMachineService MachineService { get; set; }

        [Ninject.Inject]
        public IPaymentMethodService PaymentMethodService { get; set; }

        [Ninject.Inject]
        public IAccessMenuService AccessMenuService { get; set; }
        [Ninject.Inject]
        public IMenuService MenuService { get; set; }

        [Ninject.Inject]
        public ISysParameterService SysParameterService { get; set; }

        [Ninject.Inject]
        public ISequenceRepository SequenceRepository { get; set; }

        /// <summary>
        /// Delegates to the upgrade service with the target file path and database name unchanged.
        /// </summary>
        public void BackupDB(string fullFileName, string dbName)
        {
            UpgradeService.BackupDB(fullFileName, dbName);
        }

        public void UpgradeStructure()
        {
            UpgradeService.UpgradeStructure();
        }

        /// <summary>
        /// The log line before each call shows which step was running if one throws, since any
        /// exception stops the remaining steps.
        /// </summary>
        public void CheckInitialData()
        {
            //parameters
            LogHelper.Info("begin SysParameterService.CheckInitialData");
            SysParameterService.CheckInitialData();

            //AccessMenu
            LogHelper.Info("begin AccessMenuService.CheckInitialData");
            AccessMenuService.CheckInitialData();

            //Menu
            LogHelper.Info("begin MenuService.CheckInitialData");
            MenuService.CheckInitialData();


            LogHelper.Info("begin ProfileService.CheckInitialData");
            // The boolean returned here is logged and gates the next three steps: table pages,
            // table sets and machines are seeded only when it is true.
            var initial = ProfileService.CheckInitialData();
            LogHelper.Info($"initial:{initial}");

            if (initial)
            {
                //initial TablePage
                LogHelper.Info("begin TablePageService.CheckInitialData");
                TablePageService.CheckInitialData();

                //initial TableSet
                LogHelper.Info("begin TableSetService.CheckInitialData");
                TableSetService.CheckInitialData();


                //initial Machine
                LogHelper.Info("begin MachineService.CheckInitialData");
                MachineService.CheckInitialData();
            }


            // Payment methods are checked on every run, whatever the profile result was.
            LogHelper.Info("begin PaymentMethodService.CheckInitialData");
            PaymentMethodService.CheckInitialData();

            LogHelper.Info("all CheckInitialData finished");
        }

        /// <summary>
        /// Which data is cleared is decided entirely by the upgrade service from dataType.
        /// </summary>
        public void ClearData(DataTypeEnum dataType)
        {
            UpgradeService.ClearData(dataType);
        }
    }
}
