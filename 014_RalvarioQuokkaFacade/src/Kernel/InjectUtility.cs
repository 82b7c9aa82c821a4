/*
 * Builds the one Ninject container the facade uses. CreateKernel makes a StandardKernel, maps each
 * service and repository interface to one concrete class in singleton scope, and picks the general
 * cache implementation from the configured deploy type. The finished kernel is stored in
 * StaticUtility.Kernel and also returned, so callers can hold the return value or reach the same
 * container through the static property. Nothing is built here: Ninject creates each class the
 * first time it is requested, fills its constructor parameters from these same bindings, and then
 * reuses that instance for as long as the kernel lives. QuokkaStaticConfig.DeployType must already
 * hold its final value when CreateKernel runs.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Remote.AppVersion;
using Ralvario.Infrastructure.Platform.Remote.Connection;
using Ralvario.Infrastructure.Platform.Remote.License;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Ralvario.Quokka.Crm.Service.Application.Impl;
using Ralvario.Quokka.Data.Repository;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Application.Impl;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataSync.Repository;
using Ralvario.Quokka.DataSync.Repository.core;
using Ralvario.Quokka.DataSync.Service;
using Ralvario.Quokka.DataSync.Service.Application.Impl;
using Ralvario.Quokka.DataSync.Service.Domain.Repository;
using Ralvario.Quokka.Employee.Repository;
using Ralvario.Quokka.Employee.Repository.core;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Employee.Service.Application.Impl;
using Ralvario.Quokka.Employee.Service.Domain.Repository;
using Ralvario.Quokka.GiftCard.Repository;
using Ralvario.Quokka.GiftCard.Service.Application;
using Ralvario.Quokka.GiftCard.Service.Application.Impl;
using Ralvario.Quokka.GiftCard.Service.Domain.Repository;
using Ralvario.Quokka.Hold.Service.Application.Impl;
using Ralvario.Quokka.Order.Repository;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Application.Impl;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Payment.Repository;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Product.Repository;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Application.Impl;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Quokka.Product.Service.Domain.Respository;
using Ralvario.Quokka.Query.Repository;
using Ralvario.Quokka.Query.Service.Application;
using Ralvario.Quokka.Query.Service.Application.Impl;
using Ralvario.Quokka.Query.Service.Domain.Repository;
using Ralvario.Quokka.Facade.Payment.Windcave;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Online.Service.Application.Impl;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Facade.Kernel
{
    /// <summary>
    /// Holds only the static factory method and no instance state, so the class is never
    /// constructed or registered itself.
    /// </summary>
    public class InjectUtility
    {
        /// <summary>
        /// Meant to run once at start-up, before anything resolves services through
        /// StaticUtility.Kernel. Each call builds a new kernel with its own set of singletons and
        /// overwrites the static reference. Two calls therefore leave two containers whose
        /// instances are not shared, and earlier callers keep the old one.
        /// </summary>
        public static IKernel CreateKernel()
        {
            // Bindings on this kernel are lazy. If an implementation needs an interface that no
            // line below binds, Ninject throws an activation exception the first time that
            // implementation is resolved, not while this method runs.
            StandardKernel kernel = new StandardKernel();

            // InSingletonScope ties the instance to the kernel's lifetime. The first resolution
            // constructs LicenseService, and every later request from any consumer or thread gets
            // that same object. Any fields it keeps are therefore shared by all of its users.
            kernel.Bind<ILicenseService>().To<LicenseService>().InSingletonScope();
            // The deploy type is read only here. Changing QuokkaStaticConfig.DeployType after the
            // kernel exists does not rebind the cache. With AllOnline, every consumer of
            // IGeneralCacheManager gets RedisCacheManager; with any other deploy type value, they
            // get the in-process MemoryCacheManager.
            if (QuokkaStaticConfig.DeployType == Infrastructure.Common.Config.DeployTypeEnum.AllOnline)
                kernel.Bind<IGeneralCacheManager>().To<RedisCacheManager>().InSingletonScope();
            else
                kernel.Bind<IGeneralCacheManager>().To<MemoryCacheManager>().InSingletonScope();
            // Bound whatever the deploy type is. A consumer that asks for IMemoryCacheManager
            // stays on the in-process cache even in AllOnline mode, while IGeneralCacheManager
            // consumers follow the branch above.
            kernel.Bind<IMemoryCacheManager>().To<MemoryCacheManager>().InSingletonScope();
            // The client-version and connection-test services come from the Platform.Remote
            // namespaces rather than a Quokka module. They are registered the same way, so each is
            // one shared instance.
            kernel.Bind<IClientVersionService>().To<ClientVersionService>().InSingletonScope();
            kernel.Bind<IConnectTestService>().To<ConnectTestService>().InSingletonScope();
            // The sequence repository is bound without a service next to it. Any service whose
            // constructor asks for ISequenceRepository receives this single shared instance.
            kernel.Bind<ISequenceRepository>().To<SequenceRepository>().InSingletonScope();
            // From here most bindings come in service and repository pairs for one area. The order
            // of Bind calls does not affect resolution, because Ninject matches the requested
            // interface only when Get is called. A service can therefore be bound before the
            // repository it injects.
            kernel.Bind<IMenuItemService>().To<MenuItemService>().InSingletonScope();
            kernel.Bind<IMenuItemRepository>().To<MenuItemRepository>().InSingletonScope();
            // Promotion-related repositories have no service binding of their own in this list.
            // They reach callers only through constructor injection into the services registered
            // here.
            kernel.Bind<IMenuItemPromotionRepository>().To<MenuItemPromotionRepository>().InSingletonScope();
            kernel.Bind<IPromotionApplicationRecordRepository>().To<PromotionApplicationRecordRepository>().InSingletonScope();
            kernel.Bind<IMenuGroupService>().To<MenuGroupService>().InSingletonScope();
            kernel.Bind<IMenuGroupRepository>().To<MenuGroupRepository>().InSingletonScope();
            kernel.Bind<IMenuGroupLinkCategoryService>().To<MenuGroupLinkCategoryService>().InSingletonScope();
            kernel.Bind<IMenuGroupLinkCategoryRepository>().To<MenuGroupLinkCategoryRepository>().InSingletonScope();
            kernel.Bind<IMenuGroupTimesService>().To<MenuGroupTimesService>().InSingletonScope();
            kernel.Bind<IMenuGroupTimesRepository>().To<MenuGroupTimesRepository>().InSingletonScope();
            kernel.Bind<IMenuCategoryService>().To<MenuCategoryService>().InSingletonScope();
            kernel.Bind<IMenuCategoryRepository>().To<MenuCategoryRepository>().InSingletonScope();
            kernel.Bind<IIngredientsInfoService>().To<IngredientsInfoService>().InSingletonScope();
            kernel.Bind<IIngredientsInfoRepository>().To<IngredientsInfoRepository>().InSingletonScope();
            kernel.Bind<IInstructionLinkService>().To<InstructionLinkService>().InSingletonScope();
            kernel.Bind<IInstructionLinkRepository>().To<InstructionLinkRepository>().InSingletonScope();
            kernel.Bind<IItemTagService>().To<ItemTagService>().InSingletonScope();
            kernel.Bind<IItemTagRepository>().To<ItemTagRepository>().InSingletonScope();
            kernel.Bind<IMenuItemTagService>().To<MenuItemTagService>().InSingletonScope();
            kernel.Bind<IMenuItemTagRepository>().To<MenuItemTagRepository>().InSingletonScope();
            // Each interface should appear once in this method. If a second Bind is added for an
            // interface already bound, Ninject finds two matching bindings and throws when that
            // interface is resolved.
            kernel.Bind<IAccessMenuService>().To<AccessMenuService>().InSingletonScope();
            kernel.Bind<IAccessMenuRepository>().To<AccessMenuRepository>().InSingletonScope();
            kernel.Bind<ITableSetService>().To<TableSetService>().InSingletonScope();
            kernel.Bind<ITableSetRepository>().To<TableSetRepository>().InSingletonScope();
            kernel.Bind<ITablePageService>().To<TablePageService>().InSingletonScope();
            kernel.Bind<ITablePageRepository>().To<TablePageRepository>().InSingletonScope();
            // The order service and cloud menu service are bound apart from the order head and
            // item repositories that follow. Each repository is its own singleton, so any service
            // that injects one shares it with every other consumer.
            kernel.Bind<IOrderService>().To<OrderService>().InSingletonScope();
            kernel.Bind<ICloudMenuService>().To<CloudMenuService>().InSingletonScope();
            kernel.Bind<IOrderHeadRepository>().To<OrderHeadRepository>().InSingletonScope();
            kernel.Bind<IOrderItemRepository>().To<OrderItemRepository>().InSingletonScope();
            // The push center service has no repository beside it. The push process pair below is
            // a separate binding with its own instances.
            kernel.Bind<IPushCenterService>().To<PushCenterService>().InSingletonScope();
            kernel.Bind<IPushProcessService>().To<PushProcessService>().InSingletonScope();
            kernel.Bind<IPushProcessRepository>().To<PushProcessRepository>().InSingletonScope();
            kernel.Bind<IPayOutService>().To<PayOutService>().InSingletonScope();
            kernel.Bind<IPayOutRepository>().To<PayOutRepository>().InSingletonScope();
            kernel.Bind<ICashFloatService>().To<CashFloatService>().InSingletonScope();
            kernel.Bind<ICashFloatRepository>().To<CashFloatRepository>().InSingletonScope();
            kernel.Bind<IPaymentMethodService>().To<PaymentMethodService>().InSingletonScope();
            kernel.Bind<IPaymentMethodRepository>().To<PaymentMethodRepository>().InSingletonScope();
            kernel.Bind<IProfileService>().To<ProfileService>().InSingletonScope();
            kernel.Bind<IProfileRepository>().To<ProfileRepository>().InSingletonScope();
            kernel.Bind<IBookingService>().To<BookingService>().InSingletonScope();
            kernel.Bind<IBookingRepository>().To<BookingRepository>().InSingletonScope();
            kernel.Bind<IRecvAcctService>().To<RecvAcctService>().InSingletonScope();
            kernel.Bind<IRecvAcctRepository>().To<RecvAcctRepository>().InSingletonScope();
            kernel.Bind<IOrderDiscountsService>().To<OrderDiscountsService>().InSingletonScope();
            kernel.Bind<IOrderDiscountsRepository>().To<OrderDiscountsRepository>().InSingletonScope();
            // Sync bus data table and sync change data table pairs are registered separately, so
            // their services and repositories are independent singletons.
            kernel.Bind<ISyncBusDataTableService>().To<SyncBusDataTableService>().InSingletonScope();
            kernel.Bind<ISyncBusDataTableRepository>().To<SyncBusDataTableRepository>().InSingletonScope();
            kernel.Bind<ISyncChangeDataTableService>().To<SyncChangeDataTableService>().InSingletonScope();
            kernel.Bind<ISyncChangeDataTableRepository>().To<SyncChangeDataTableRepository>().InSingletonScope();
            kernel.Bind<IDrawerOpenRecordService>().To<DrawerOpenRecordService>().InSingletonScope();
            kernel.Bind<IDrawerOpenRecordRepository>().To<DrawerOpenRecordRepository>().InSingletonScope();
            // The online order service and gift card service are bound without repositories next
            // to them. The gift card sales pair that follows is separate.
            kernel.Bind<IOnlineOrderService>().To<OnlineOrderService>().InSingletonScope();
            kernel.Bind<IGiftCardService>().To<GiftCardService>().InSingletonScope();
            kernel.Bind<IGiftCardSalesService>().To<GiftCardSalesService>().InSingletonScope();
            kernel.Bind<IGiftCardSalesRepository>().To<GiftCardSalesRepository>().InSingletonScope();
            kernel.Bind<IItemGroupService>().To<ItemGroupService>().InSingletonScope();
            kernel.Bind<IItemGroupRepository>().To<ItemGroupRepository>().InSingletonScope();
            kernel.Bind<IMachineService>().To<MachineService>().InSingletonScope();
            kernel.Bind<IMachineRepository>().To<MachineRepository>().InSingletonScope();
            kernel.Bind<ISysLogService>().To<SysLogService>().InSingletonScope();
            kernel.Bind<ISysLogRepository>().To<SysLogRepository>().InSingletonScope();
            kernel.Bind<IInstructionLinkGroupService>().To<InstructionLinkGroupService>().InSingletonScope();
            kernel.Bind<IInstructionLinkGroupRepository>().To<InstructionLinkGroupRepository>().InSingletonScope();
            kernel.Bind<ISubmenuLinkHeadService>().To<SubmenuLinkHeadService>().InSingletonScope();
            kernel.Bind<ISubmenuLinkHeadRepository>().To<SubmenuLinkHeadRepository>().InSingletonScope();
            kernel.Bind<ISubmenuLinkDetailService>().To<SubmenuLinkDetailService>().InSingletonScope();
            kernel.Bind<ISubmenuLinkDetailRepository>().To<SubmenuLinkDetailRepository>().InSingletonScope();
            kernel.Bind<IMenuItemRelationService>().To<MenuItemRelationService>().InSingletonScope();
            kernel.Bind<IMenuItemRelationRepository>().To<MenuItemRelationRepository>().InSingletonScope();
            // One hold service sits over two repositories. Head and item repositories are distinct
            // bindings, so each is its own singleton and can also be injected elsewhere on its
            // own.
            kernel.Bind<IHoldService>().To<HoldService>().InSingletonScope();
            kernel.Bind<IHoldHeadRepository>().To<HoldHeadRepository>().InSingletonScope();
            kernel.Bind<IHoldItemRepository>().To<HoldItemRepository>().InSingletonScope();
            // Print condition, printer device item and printer device are three independent pairs.
            // A change to one binding does not affect the others.
            kernel.Bind<IPrintConditionService>().To<PrintConditionService>().InSingletonScope();
            kernel.Bind<IPrintConditionRepository>().To<PrintConditionRepository>().InSingletonScope();
            kernel.Bind<IPrinterDeviceItemService>().To<PrinterDeviceItemService>().InSingletonScope();
            kernel.Bind<IPrinterDeviceItemRepository>().To<PrinterDeviceItemRepository>().InSingletonScope();
            kernel.Bind<IPrinterDeviceService>().To<PrinterDeviceService>().InSingletonScope();
            kernel.Bind<IPrinterDeviceRepository>().To<PrinterDeviceRepository>().InSingletonScope();
            kernel.Bind<IUserGroupService>().To<UserGroupService>().InSingletonScope();
            kernel.Bind<IUserGroupRepository>().To<UserGroupRepository>().InSingletonScope();
            kernel.Bind<IMenuService>().To<MenuService>().InSingletonScope();
            kernel.Bind<IMenuRepository>().To<MenuRepository>().InSingletonScope();
            kernel.Bind<IDepositService>().To<DepositService>().InSingletonScope();
            kernel.Bind<IDepositRepository>().To<DepositRepository>().InSingletonScope();
            kernel.Bind<IDrawerDeviceService>().To<DrawerDeviceService>().InSingletonScope();
            kernel.Bind<IDrawerDeviceRepository>().To<DrawerDeviceRepository>().InSingletonScope();
            kernel.Bind<ICategoryMenuItemService>().To<CategoryMenuItemService>().InSingletonScope();
            kernel.Bind<ICategoryMenuItemRepository>().To<CategoryMenuItemRepository>().InSingletonScope();
            kernel.Bind<IUpgradeService>().To<UpgradeService>().InSingletonScope();
            kernel.Bind<IUpgradeRepository>().To<UpgradeRepository>().InSingletonScope();
            kernel.Bind<IPictureMetaService>().To<PictureMetaService>().InSingletonScope();
            kernel.Bind<IPictureMetaRepository>().To<PictureMetaRepository>().InSingletonScope();
            kernel.Bind<IPresetNotesService>().To<PresetNotesService>().InSingletonScope();
            kernel.Bind<IPresetNotesRepository>().To<PresetNotesRepository>().InSingletonScope();
            kernel.Bind<IPresetNoteGroupService>().To<PresetNoteGroupService>().InSingletonScope();
            kernel.Bind<IPresetNoteGroupRepository>().To<PresetNoteGroupRepository>().InSingletonScope();
            // EFT-related concerns are each registered as their own service and repository pair,
            // so merchant receipts, machine pairing, active transactions, settlement and logs each
            // resolve to separate singletons.
            kernel.Bind<IEftMerReceiptService>().To<EftMerReceiptService>().InSingletonScope();
            kernel.Bind<IEftMerReceiptRepository>().To<EftMerReceiptRepository>().InSingletonScope();
            kernel.Bind<IEftMachinePairService>().To<EftMachinePairService>().InSingletonScope();
            kernel.Bind<IEftMachinePairRepository>().To<EftMachinePairRepository>().InSingletonScope();
            kernel.Bind<IEftTransactionActiveService>().To<EftTransactionActiveService>().InSingletonScope();
            kernel.Bind<IEftTransactionActiveRepository>().To<EftTransactionActiveRepository>().InSingletonScope();
            kernel.Bind<IEftSettlementService>().To<EftSettlementService>().InSingletonScope();
            kernel.Bind<IEftSettlementRepository>().To<EftSettlementRepository>().InSingletonScope();
            kernel.Bind<IEftLogService>().To<EftLogService>().InSingletonScope();
            kernel.Bind<IEftLogRepository>().To<EftLogRepository>().InSingletonScope();
            // The EFT POS callback service is bound without a repository of its own.
            kernel.Bind<IEftPosCallbackService>().To<EftPosCallbackService>().InSingletonScope();
            // This is the one binding whose interface comes from the facade's own Payment.Windcave
            // namespace. As a singleton, one remote service object is shared by every class that
            // injects it.
            kernel.Bind<IWindcaveRemoteService>().To<WindcaveRemoteService>().InSingletonScope();
            // One reconciliation service is followed by three repository bindings: reconciliation,
            // reconciled transactions and reports. Each repository is its own singleton.
            kernel.Bind<ITyroReconciliationService>().To<TyroReconciliationService>().InSingletonScope();
            kernel.Bind<ITyroReconciliationRepository>().To<TyroReconciliationRepository>().InSingletonScope();
            kernel.Bind<ITyroReconcilTransactionRepository>().To<TyroReconcilTransactionRepository>().InSingletonScope();
            kernel.Bind<ITyroReportRepository>().To<TyroReportRepository>().InSingletonScope();
            kernel.Bind<ISubItemGroupService>().To<SubItemGroupService>().InSingletonScope();
            kernel.Bind<ISubItemGroupRepository>().To<SubItemGroupRepository>().InSingletonScope();
            // The report service is paired with the daily report repository, whose name differs
            // from the service's.
            kernel.Bind<IReportService>().To<ReportService>().InSingletonScope();
            kernel.Bind<IDailyReportRepository>().To<DailyReportRepository>().InSingletonScope();
            // The account migration, auth, coupon, member card, point, settlement and member
            // services are bound without repository interfaces in this list. Each is still one
            // shared instance per kernel.
            kernel.Bind<IAccountMigrationService>().To<AccountMigrationService>().InSingletonScope();
            kernel.Bind<IAuthService>().To<AuthService>().InSingletonScope();
            kernel.Bind<ICouponService>().To<CouponService>().InSingletonScope();
            kernel.Bind<IMemberCardService>().To<MemberCardService>().InSingletonScope();
            kernel.Bind<IPointService>().To<PointService>().InSingletonScope();
            kernel.Bind<ISettlementService>().To<SettlementService>().InSingletonScope();
            kernel.Bind<IMemberService>().To<MemberService>().InSingletonScope();
            // The implementation's name does not mirror the interface name. A search for a
            // ChannelPaymentRecordRepository class will not find what this interface resolves to;
            // this line is the mapping.
            kernel.Bind<IChannelPaymentRecordRepository>().To<ChannelPaymentActivityRepository>().InSingletonScope();
            kernel.Bind<IMerchantService>().To<MerchantService>().InSingletonScope();
            kernel.Bind<ICancelSalesHeadService>().To<CancelSalesHeadService>().InSingletonScope();
            kernel.Bind<ICancelSalesHeadRepository>().To<CancelSalesHeadRepository>().InSingletonScope();
            // In this pair and the kitchen screen pair below, the repository is bound before the
            // service. This has no effect, because Ninject matches by interface only when Get is
            // called.
            kernel.Bind<ICancelSalesItemRepository>().To<CancelSalesItemRepository>().InSingletonScope();
            kernel.Bind<ICancelSalesItemService>().To<CancelSalesItemService>().InSingletonScope();
            kernel.Bind<IKitchenScreenRepository>().To<KitchenScreenRepository>().InSingletonScope();
            kernel.Bind<IKitchenScreenService>().To<KitchenScreenService>().InSingletonScope();
            // The guest service stands alone, and the tracking sync service is followed by its two
            // repositories, source and sync.
            kernel.Bind<IGuestService>().To<GuestService>().InSingletonScope();
            kernel.Bind<ITrackingDataSyncService>().To<TrackingDataSyncService>().InSingletonScope();
            kernel.Bind<ITrackingSourceRepository>().To<TrackingSourceRepository>().InSingletonScope();
            kernel.Bind<ITrackingSyncRepository>().To<TrackingSyncRepository>().InSingletonScope();
            kernel.Bind<IBookTableService>().To<BookTableService>().InSingletonScope();
            // The online order receiver pair is followed by a stock sync record repository that
            // has no service of its own here.
            kernel.Bind<IOnlineOrderReceiverService>().To<OnlineOrderReceiverService>().InSingletonScope();
            kernel.Bind<IOnlineOrderReceiverRepository>().To<OnlineOrderReceiverRepository>().InSingletonScope();
            kernel.Bind<IOnlineStockSyncRecordRepository>().To<OnlineStockSyncRecordRepository>().InSingletonScope();
            kernel.Bind<ICourseService>().To<CourseService>().InSingletonScope();
            kernel.Bind<ICourseRepository>().To<CourseRepository>().InSingletonScope();
            kernel.Bind<ISysParameterService>().To<SysParameterService>().InSingletonScope();
            kernel.Bind<ISysParameterRepository>().To<SysParameterRepository>().InSingletonScope();
            kernel.Bind<ISelfService>().To<SelfService>().InSingletonScope();
            kernel.Bind<ISelfRepository>().To<SelfRepository>().InSingletonScope();
            kernel.Bind<ISpecialDayService>().To<SpecialDayService>().InSingletonScope();
            kernel.Bind<ISpecialDayRepository>().To<SpecialDayRepository>().InSingletonScope();
            kernel.Bind<ICashDeclarationService>().To<CashDeclarationService>().InSingletonScope();
            kernel.Bind<ICashDeclarationRepository>().To<CashDeclarationRepository>().InSingletonScope();
            // The gateway service is bound without a repository, unlike the pairs around it.
            kernel.Bind<IGatewayService>().To<GatewayService>().InSingletonScope();
            kernel.Bind<IMessiService>().To<MessiService>().InSingletonScope();
            kernel.Bind<IMessiRepository>().To<MessiRepository>().InSingletonScope();
            kernel.Bind<IWmsService>().To<WmsService>().InSingletonScope();
            kernel.Bind<IWmsRepository>().To<WmsRepository>().InSingletonScope();
            kernel.Bind<IPrintJobService>().To<PrintJobService>().InSingletonScope();
            kernel.Bind<IPrintJobRepository>().To<PrintJobRepository>().InSingletonScope();
            kernel.Bind<IOrganizationSettingService>().To<OrganizationSettingService>().InSingletonScope();
            kernel.Bind<IOrganizationSettingRepository>().To<OrganizationSettingRepository>().InSingletonScope();
            // The fully qualified type fixes this binding to the class in the DataSync core
            // repository namespace. The mapping stays the same however the short name would
            // resolve across the many namespaces imported above.
            kernel.Bind<IInitialDataRepository>().To<Ralvario.Quokka.DataSync.Repository.core.InitialDataRepository>().InSingletonScope();
            kernel.Bind<IInitialTrackingVersionService>().To<InitialTrackingVersionService>().InSingletonScope();
            kernel.Bind<IInitialTrackingVersionRepository>().To<InitialTrackingVersionRepository>().InSingletonScope();
            kernel.Bind<ICommandControlService>().To<CommandControlService>().InSingletonScope();
            kernel.Bind<ICommandControlRepository>().To<CommandControlRepository>().InSingletonScope();
            kernel.Bind<IAttendanceService>().To<AttendanceService>().InSingletonScope();
            // As with the initial data repository, the full namespace fixes which
            // AttendanceRepository class backs IAttendanceRepository.
            kernel.Bind<IAttendanceRepository>().To<Ralvario.Quokka.Employee.Repository.core.AttendanceRepository>().InSingletonScope();
            kernel.Bind<IDefaultMenuDealService>().To<DefaultMenuDealService>().InSingletonScope();
            kernel.Bind<IDefaultMenuDealRepository>().To<DefaultMenuDealRepository>().InSingletonScope();
            // The print job queue and printer task queue each get their own pair, separate from
            // the print job pair above. Their instances are distinct singletons.
            kernel.Bind<IPrintJobQueueService>().To<PrintJobQueueService>().InSingletonScope();
            kernel.Bind<IPrintJobQueueRepository>().To<PrintJobQueueRepository>().InSingletonScope();
            kernel.Bind<IPrinterTaskQueueService>().To<PrinterTaskQueueService>().InSingletonScope();
            kernel.Bind<IPrinterTaskQueueRepository>().To<PrinterTaskQueueRepository>().InSingletonScope();
            kernel.Bind<ITeamsOrderRepository>().To<TeamsOrderRepository>().InSingletonScope();
            kernel.Bind<ITeamsOrderService>().To<TeamsOrderService>().InSingletonScope();
            // The online setting service is bound without a repository next to it.
            kernel.Bind<IOnlineSettingService>().To<OnlineSettingService>().InSingletonScope();
            kernel.Bind<IKitchenDoneActivityService>().To<KitchenDoneActivityService>().InSingletonScope();
            kernel.Bind<IKitchenDoneActivityRepository>().To<KitchenDoneActivityRepository>().InSingletonScope();
            kernel.Bind<IDiscountSchemaService>().To<DiscountSchemaService>().InSingletonScope();
            kernel.Bind<IDiscountSchemaRepository>().To<DiscountSchemaRepository>().InSingletonScope();
            kernel.Bind<IMachineLinkTableGroupService>().To<MachineLinkTableGroupService>().InSingletonScope();
            kernel.Bind<IMachineLinkTableGroupRepository>().To<MachineLinkTableGroupRepository>().InSingletonScope();
            kernel.Bind<IChargeScopeService>().To<ChargeScopeService>().InSingletonScope();
            kernel.Bind<IChargeScopeRepository>().To<ChargeScopeRepository>().InSingletonScope();
            // Cloud menu sync, menu sync log, cloud menu picture and cloud menu version
            // repositories are registered without a service in this block. Any service whose
            // constructor asks for them receives these singletons.
            kernel.Bind<ICloudMenuSyncRepository>().To<CloudMenuSyncRepository>().InSingletonScope();
            kernel.Bind<IMenuSyncLogRepository>().To<MenuSyncLogRepository>().InSingletonScope();
            kernel.Bind<ICloudMenuPictureRepository>().To<CloudMenuPictureRepository>().InSingletonScope();
            kernel.Bind<ICloudMenuVersionRepository>().To<CloudMenuVersionRepository>().InSingletonScope();
            // The OC service has no repository of its own here.
            kernel.Bind<IOCService>().To<OCService>().InSingletonScope();
            kernel.Bind<IOrderRecordService>().To<OrderRecordService>().InSingletonScope();
            kernel.Bind<IOrderRecordRepository>().To<OrderRecordRepository>().InSingletonScope();
            // The two taking repositories are bound before the taking service, which changes
            // nothing about resolution.
            kernel.Bind<ITakingDetailRepository>().To<TakingDetailRepository>().InSingletonScope();
            kernel.Bind<ITakingRecordRepository>().To<TakingRecordRepository>().InSingletonScope();
            kernel.Bind<ITakingService>().To<TakingService>().InSingletonScope();
            // Draft order repositories are separate interfaces from the order head and item
            // repositories above. Injecting one never yields the other's singleton.
            kernel.Bind<IOrderHeadDraftRepository>().To<OrderHeadDraftRepository>().InSingletonScope();
            kernel.Bind<IOrderItemDraftRepository>().To<OrderItemDraftRepository>().InSingletonScope();
            // Account sales, pay-receive and pay-order are three pairs, each with the repository
            // bound before its service.
            kernel.Bind<IAccountSalesRepository>().To<AccountSalesRepository>().InSingletonScope();
            kernel.Bind<IAccountSalesService>().To<AccountSalesService>().InSingletonScope();
            kernel.Bind<IAccountPayRecvRepository>().To<AccountPayRecvRepository>().InSingletonScope();
            kernel.Bind<IAccountPayRecvService>().To<AccountPayRecvService>().InSingletonScope();
            kernel.Bind<IAccountPayOrderRepository>().To<AccountPayOrderRepository>().InSingletonScope();
            kernel.Bind<IAccountPayOrderService>().To<AccountPayOrderService>().InSingletonScope();
            // The duplicate sync table log repository is bound without a service.
            kernel.Bind<ISyncTableLogDupRepository>().To<SyncTableLogDupRepository>().InSingletonScope();
            kernel.Bind<IPriceTableConfigService>().To<PriceTableConfigService>().InSingletonScope();
            kernel.Bind<IPriceTableConfigRepository>().To<PriceTableConfigRepository>().InSingletonScope();
            // The config sync log and config picture download repositories close the list, again
            // without services beside them.
            kernel.Bind<IConfigSyncLogRepository>().To<ConfigSyncLogRepository>().InSingletonScope();
            // New bindings belong above this point, before the kernel is published, so that
            // nothing resolves from it while it is still being filled.
            kernel.Bind<IConfigPictureDownloadRepository>().To<ConfigPictureDownloadRepository>().InSingletonScope();

            // Publishing the kernel through a static property lets code that Ninject does not
            // create resolve the same singletons. It is assigned only after every binding is in
            // place.
            StaticUtility.Kernel = kernel;

            // The returned object and StaticUtility.Kernel are the same kernel. Anything done to
            // it through one, such as disposing it, is seen through the other.
            return kernel;
        }
    }
}
