/*
 * Builds the Ninject container for the sync facade by mapping each repository and service
 * interface to its implementation, then publishes the container through StaticUtility.Kernel.
 * Other code, such as the background jobs and the init facade, resolves its objects from that
 * shared kernel, so this method has to run before any of them. The same kernel also fills
 * properties marked with [Inject] on the objects it creates.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Repository;
using Ralvario.Kangaroo.Sync.Repository.core;
using Ralvario.Kangaroo.Sync.Service.Application;
using Ralvario.Kangaroo.Sync.Service.Application.impl;
using Ralvario.Kangaroo.Sync.Service.core.Application;
using Ralvario.Kangaroo.Sync.Service.core.Application.impl;
using Ralvario.Kangaroo.Sync.Service.core.Domain.Repository;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Facade.Kernel
{
    public class InjectUtility
    {
        /// <summary>
        /// 初始化容器.
        /// </summary>
        public static IKernel CreateKernel()
        {
            // Bindings use the default transient scope, so every resolution gets a new instance.
            // When the server has already built its kernel, these bindings join it.
            var kernel = StaticUtility.Kernel ?? new StandardKernel();

            // Both interfaces map to SyncInitialDataRepository, so a caller asking for either gets
            // its own new instance of that one class.
            kernel.Bind<IInitialDataRepository>().To<SyncInitialDataRepository>();
            kernel.Bind<ISyncInitialDataRepository>().To<SyncInitialDataRepository>();
            kernel.Bind<ISyncDataTableRepository>().To<SyncDataTableRepository>();
            kernel.Bind<ISyncDataTableService>().To<SyncDataTableService>();
            kernel.Bind<ISyncTableLogRepository>().To<SyncTableLogRepository>();
            kernel.Bind<ISyncDataService>().To<SyncDataService>();

            kernel.Bind<IBusinessDataRepository>().To<BusinessDataRepository>();
            kernel.Bind<IRemoteSyncService>().To<RemoteSyncService>();


            kernel.Bind<IDBScriptService>().To<DBScriptService>();
            kernel.Bind<IDBScriptRepository>().To<DBScriptRepository>();
            kernel.Bind<IResourceMonitorService>().To<ResourceMonitorService>();
            kernel.Bind<ITrackingResourceRepository>().To<TrackingResourceRepository>();
            kernel.Bind<ITrackingEventRepository>().To<TrackingEventRepository>();

            //数据库的空间
            kernel.Bind<IDataBaseSpaceRepository>().To<DataBaseSpaceRepository>();


          

            kernel.Bind<IFileUploadService>().To<FileUploadService>();
            kernel.Bind<ISysParameterRepository>().To<SysParameterRepository>();
            kernel.Bind<ISysParameterService>().To<SysParameterService>();

            kernel.Bind<IUpgradeService>().To<UpgradeService>();
            kernel.Bind<IUpgradeRepository>().To<UpgradeRepository>();
            kernel.Bind<IClientVersionService>().To<ClientVersionService>();

            // Storing the kernel makes later calls find it here and bind onto it again. Ninject
            // then sees two bindings for each interface and cannot choose one, so run this once
            // per process.
            StaticUtility.Kernel = kernel;
            return kernel;
        }
    }
}
