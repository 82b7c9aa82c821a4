/*
 * Keeps a locally stored copy of a cloud-managed menu in step with a remote service, and pushes
 * local sold-out and stock state back online. checkMenuProcess drives a resumable pipeline whose
 * progress is stored in the CloudMenuSync record that CloudMenuSyncRepository.GetMenu returns. In
 * order: queryCloudVersion records a pending version, DownloadCloudMenu saves its JSON to disk,
 * mainMergeStep backs up the live tables, loads the new data into prepare tables, marks a deal
 * method per row and carries over device-side fields, and confirmMenuUpdate swaps the prepare
 * tables into the live ones, with rollbackMenu restoring the backups when that fails. Each
 * pipeline step moves NextVersionStep forward, appends a MenuSyncLog row, and updates the
 * per-version CloudMenuVersion record. Separate periodic entry points download pictures, send a
 * notification, list versions, and sync sold-out and stock state through IOnlineSettingService.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.Utils;
using System.IO;
using Ralvario.Infrastructure.Common.Utilities;
using Newtonsoft.Json;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Quokka.Product.Service.Domain.Respository;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ninject;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.DDD;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Online.Service.Commands;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using System.Threading;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Dtos;

namespace Ralvario.Quokka.Facade.MenuSync
{
    /// <summary>
    /// Stateless apart from its injected dependencies and the static AllMenuItemStockSyncFlag. All
    /// persistent state lives in the repositories, so any instance can continue a pipeline that
    /// another instance started.
    /// </summary>
    public class MenuSyncDealFacade
    {
        /// <summary>
        /// Every dependency is a public property filled by Ninject property injection through
        /// [Inject]. Each one stays null until the kernel has injected the instance, so the facade
        /// must be resolved from the container and not created with new.
        /// </summary>
        [Inject]
        public IMenuItemRepository MenuItemRepository { get; set; }

        [Inject]
        public IMenuItemRelationRepository MenuItemRelationRepository { get; set; }

        [Inject]
        public ICategoryMenuItemRepository CategoryMenuItemRepository { get; set; }

        [Inject]
        public IInstructionLinkRepository InstructionLinkRepository { get; set; }

        [Inject]
        public IInstructionLinkGroupRepository InstructionLinkGroupRepository { get; set; }

        [Inject]
        public IMenuCategoryRepository MenuCategoryRepository { get; set; }

        [Inject]
        public IMenuGroupRepository MenuGroupRepository { get; set; }

        [Inject]
        public IMenuGroupLinkCategoryRepository MenuGroupLinkCategoryRepository { get; set; }

        [Inject]
        public IMenuGroupTimesRepository MenuGroupTimesRepository { get; set; }

        [Inject]
        public ISubItemGroupRepository SubItemGroupRepository { get; set; }

        [Inject]
        public ISubmenuLinkDetailRepository SubmenuLinkDetailRepository { get; set; }

        [Inject]
        public ISubmenuLinkHeadRepository SubmenuLinkHeadRepository { get; set; }

        [Inject]
        public Ralvario.Quokka.Data.Service.Domain.Repository.ICourseRepository CourseRepository { get; set; }

        [Inject]
        public Ralvario.Quokka.Data.Service.Domain.Repository.IItemGroupRepository ItemGroupRepository { get; set; }

        [Inject]
        public IPresetNoteGroupRepository presetNoteGroupRepository { get; set; }

        [Inject]
        public Ralvario.Quokka.Data.Service.Domain.Repository.IPresetNotesRepository presetNotesRepository { get; set; }

        /// <summary>
        /// GetMenu takes no key. The code treats the single CloudMenuSync it returns as the state
        /// of the whole update pipeline: current version, pending NextVersion, NextVersionStep,
        /// file path and effective time.
        /// </summary>
        [Inject]
        public Ralvario.Quokka.Data.Service.Domain.Repository.ICloudMenuSyncRepository CloudMenuSyncRepository { get; set; }

        [Inject]
        public Ralvario.Quokka.Data.Service.Domain.Repository.IMenuSyncLogRepository MenuSyncLogRepository { get; set; }

        [Inject]
        public Ralvario.Quokka.Data.Service.Domain.Repository.ICloudMenuPictureRepository CloudMenuPictureRepository { get; set; }

        /// <summary>
        /// Holds one CloudMenuVersion record per menu version string, looked up with getByVersion.
        /// It carries the version's status, FailedCount, confirm and picture timestamps and
        /// NotifyStatus.
        /// </summary>
        [Inject]
        public Ralvario.Quokka.Data.Service.Domain.Repository.ICloudMenuVersionRepository CloudMenuVersionRepository { get; set; }

        [Inject]
        public ICloudMenuService CloudMenuService { get; set; }

        [Inject]
        public IOnlineSettingService OnlineSettingService { get; set; }

        [Inject]
        public IIngredientsInfoRepository IngredientsInfoRepository { get; set; }

        [Inject]
        public IItemTagRepository ItemTagRepository { get; set; }

        [Inject]
        public IMenuItemTagRepository MenuItemTagRepository { get; set; }

        /// <summary>
        /// Used only on the incremental path of SyncMenuItemStock, to read and update the pending
        /// "MenuItemStock" bus records.
        /// </summary>
        [Inject]
        public ISyncBusDataTableService SyncBusDataTableService { get; set; }


        /// <summary>
        /// Entry point of the menu update pipeline. forceUpdate ignores the effective time, and at
        /// a complete staged step it confirms at once. Errors before the confirm check are logged
        /// and end the call with no rollback, so the step stored in NextVersionStep lets a later
        /// call resume. Errors during confirm trigger rollbackMenu. Example: the pending version is
        /// at Init with an effective time an hour ahead. Download and merge run now, but the
        /// confirm check returns, and a later call after that time confirms it.
        /// </summary>
        public void checkMenuProcess(bool forceUpdate)
        {
            CloudMenuSync localItem = null;
            try
            {
                localItem = CloudMenuSyncRepository.GetMenu();
                //检查新版本
                this.queryCloudVersion();
                // Read again because queryCloudVersion may have rewritten the record: it can set a
                // new NextVersion, clear it, or reset it to "0".
                localItem = CloudMenuSyncRepository.GetMenu();
                // An empty NextVersion means nothing is pending. This also covers
                // queryCloudVersion clearing it when the cloud version equals the current one.
                if (string.IsNullOrEmpty(localItem.NextVersion))
                {
                    return;
                }
                // A forced update may only start once the staged data is complete: at
                // HandleDealMethod or FinishedMenuUpdate. Earlier steps fall through to the normal
                // download and merge path.
                if ((localItem.NextVersionStep == MenuUpdateStep.Finish
                    || localItem.NextVersionStep == MenuUpdateStep.DealMethodFillComplete) && forceUpdate)
                {
                    LogHelper.Info($"version {localItem.NextVersion} forceUpdate");
                    // Copies sold-out, stock and account fields from the live rows into the
                    // prepare rows again, so that changes made since the merge are not lost by the
                    // swap.
                    prepareLocalData();
                    try
                    {
                        // confirmMenuUpdate logs and rethrows its errors, so they land in this
                        // catch and the backups are restored.
                        confirmMenuUpdate();
                    }
                    catch (Exception e)
                    {
                        LogHelper.Error(e);
                        rollbackMenu(localItem);
                    }
                    return;
                }
                // Only the steps before HandleDealMethod move the pipeline forward here. None
                // downloads and then merges, or returns when the download fails; DownloadJson, and
                // a merge left at BackupMenus or AddPrepareMenus, merge again from the file that is
                // already on disk. Any later step goes straight to the confirm check below.
                switch (localItem.NextVersionStep)
                {
                    case MenuUpdateStep.Init:
                        if (string.IsNullOrEmpty(DownloadCloudMenu(localItem)))
                        {
                            return;
                        }
                        // A successful merge leaves the switch and continues to the confirm check
                        // below in the same call. It does not wait for another run.
                        mainMergeStep();
                        break;
                    case MenuUpdateStep.JsonDownload:
                    case MenuUpdateStep.BackupComplete:
                    case MenuUpdateStep.PrepareDataImported:
                        mainMergeStep();
                        break;
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
                return;
            }
            // Read once more because the merge steps have advanced NextVersionStep on the stored
            // record.
            localItem = CloudMenuSyncRepository.GetMenu();
            try
            {
                // NextVersionEffectiveTime is nullable. A lifted comparison with null is false, so
                // a version without an effective time is confirmed straight away.
                if (localItem.NextVersionEffectiveTime > DateUtils.NowTime && !forceUpdate)
                {
                    return;
                }

                CloudMenuVersion cloudMenuVersion = CloudMenuVersionRepository.getByVersion(localItem.NextVersion);
                // Stops automatic retries after repeated failures. rollbackMenu increments
                // FailedCount, so a value of 5 still tries again, while 6 is only logged and
                // skipped. A forced update that reaches the earlier branch does not pass through
                // this check.
                if (cloudMenuVersion != null && cloudMenuVersion.FailedCount > 5)
                {
                    LogHelper.Info(
                        $"version {localItem.NextVersion} failed count:{cloudMenuVersion.FailedCount}, skip auto update");
                    return;
                }
                LogHelper.Info($"version {localItem.NextVersion}, begin confirm update");
                confirmMenuUpdate();
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
                rollbackMenu(localItem);
                return;
            }
        }

        /// <summary>
        /// Restores the live tables from the backups that backupMenus took, for the same 19
        /// repositories that confirmMenuUpdate replaces. A table added to the menu has to be added
        /// here, in backupMenus, in addPrepareMenus and in confirmMenuUpdate. Afterwards the
        /// version is marked Failed and its FailedCount is raised, and checkMenuProcess reads that
        /// count to stop automatic retries.
        /// </summary>
        public void rollbackMenu(CloudMenuSync localItem)
        {
            //MenuItem
            MenuItemRepository.replaceAllWithBackups();
            MenuCategoryRepository.replaceAllWithBackups();

            MenuItemRelationRepository.replaceAllWithBackups();
            CategoryMenuItemRepository.replaceAllWithBackups();
            InstructionLinkRepository.replaceAllWithBackups();
            InstructionLinkGroupRepository.replaceAllWithBackups();
            //MenuGroup
            MenuGroupRepository.replaceAllWithBackups();
            MenuGroupLinkCategoryRepository.replaceAllWithBackups();
            MenuGroupTimesRepository.replaceAllWithBackups();
            SubItemGroupRepository.replaceAllWithBackups();
            SubmenuLinkDetailRepository.replaceAllWithBackups();
            SubmenuLinkHeadRepository.replaceAllWithBackups();
            CourseRepository.replaceAllWithBackups();

            ItemGroupRepository.replaceAllWithBackups();

            //PresetNoteGroup
            presetNoteGroupRepository.replaceAllWithBackups();
            presetNotesRepository.replaceAllWithBackups();

            //Others
            IngredientsInfoRepository.replaceAllWithBackups();
            ItemTagRepository.replaceAllWithBackups();
            MenuItemTagRepository.replaceAllWithBackups();

            LogHelper.Info("rollback menu data complete");

            //如果当前版本有进行中的状态，直接更新到 menu failed
            localItem.UpdatedAt = DateTime.Now;
            // Writes back the copy the caller passed in, with only UpdatedAt changed. NextVersion
            // and NextVersionStep keep the values that copy holds, so the version stays pending
            // and a later call can attempt the confirm again.
            CloudMenuSyncRepository.UpdateById(localItem, localItem.PId.ToString());
            MenuSyncLogRepository.Add(new MenuSyncLog()
            {
                CreatedAt = DateUtils.NowTime,
                MenuVersion = localItem.NextVersion,
                OperationStep = "RollbackMenu",
                State = 1,
                ReleatedId = ""
            });
            CloudMenuVersion cloudMenuVersion = CloudMenuVersionRepository.getByVersion(localItem.NextVersion);
            if (cloudMenuVersion != null)
            {
                cloudMenuVersion.UpdateStaus = CloudMenuUpdateStatus.Failed;
                cloudMenuVersion.UpdatedAt = DateUtils.NowTime;
                cloudMenuVersion.ConfirmFinishAt = DateUtils.NowTime;
                // This counter is the one that checkMenuProcess compares against 5.
                cloudMenuVersion.FailedCount +=1;
                CloudMenuVersionRepository.UpdateById(cloudMenuVersion, cloudMenuVersion.PId.ToString());
            }
            LogHelper.Info("rollback record complete");
        }


        /// <summary>
        /// Re-runs the whole merge from the JSON file that DownloadCloudMenu saved. A missing file
        /// makes ReadAllText throw, which checkMenuProcess logs. The same DateTimeJsonConverter is
        /// used as for the HTTP reply. The four steps must stay in this order: backups are taken
        /// before the prepare tables are refilled, and handlDealMethod compares the live tables
        /// against the freshly loaded prepare tables. prepareLocalData then edits those prepare
        /// rows. Each step stores its own NextVersionStep, so a restart at any of them repeats all
        /// four.
        /// </summary>
        public void mainMergeStep()
        {
            string json = System.IO.File.ReadAllText((CloudMenuSyncRepository.GetMenu()).NextVersionFilePath);
            LogHelper.Info($"load menu json from file");
            CloudMenuContainer containner = JsonConvert.DeserializeObject<CloudMenuContainer>(json,
                new JsonSerializerSettings()
                {
                    Converters = new List<JsonConverter>
                    {
                        new DateTimeJsonConverter()
                    }
                });
            LogHelper.Info($"parse menu json container");
            containner.mapVersion();
            //3.deal prepare data 
            //3.1 备份当前所有数据
            this.backupMenus();
            
            //3.2 添加本次最新推送菜单数据到本地
            this.addPrepareMenus(containner);
            
            //3.3 标记待处理的数据，消除版本差异
            this.handlDealMethod();
            
            //3.4 同步本地状态数据
            this.prepareLocalData();
        }
        /// <summary>
        /// Asks the service for the newest menu version, sending the branch and the local
        /// CurrentVersion. There are five outcomes. A failed call changes nothing. A reply equal to
        /// CurrentVersion clears any pending version. A short negative number resets the local
        /// versions to "0". A reply equal to the pending NextVersion only updates its effective
        /// time. Any other value becomes the new pending version at step Init with a fresh
        /// CloudMenuVersion record.
        /// </summary>
        public void queryCloudVersion()
        {
            CloudMenuSync now = CloudMenuSyncRepository.GetMenu();
            //3.1 Http 查询最新版本
            string url =
                $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/manage-menu/client/{QuokkaStaticConfig.MerchantId}/menus/version";
            RespMessage<CloudMenuVerionResp> remoteMenuVerion = new HttpHelper<CloudMenuVerionResp>().HTTPGet(url, new
                {
                    branchId = QuokkaStaticConfig.BranchId,
                    version = now.CurrentVersion
                },
                new JsonSerializerSettings()
                {
                    Converters = new List<JsonConverter>
                    {
                        new DateTimeJsonConverter()
                    }
                });
            if (!remoteMenuVerion.isSuccess())
            {
                LogHelper.Info(
                    $"query cloud menu version failed, code {remoteMenuVerion.Code}, message: {remoteMenuVerion.Message}");
                return;
            }
            String cloudVersion = remoteMenuVerion.Data.version;
            LogHelper.Info($"get cloud version:{cloudVersion}, local version {now.CurrentVersion}");
            
            // The flag is copied on every successful reply, before the version is compared, so it
            // follows the cloud even when the version is unchanged.
            if (now.CanModifyCloudMenu != remoteMenuVerion.Data.canModifyCloudMenu)
            {
                now.CanModifyCloudMenu = remoteMenuVerion.Data.canModifyCloudMenu;
                CloudMenuSyncRepository.UpdateById(now, now.PId.ToString());
            }
           
            // Example: local CurrentVersion "12" with NextVersion "13", and the cloud answers
            // "12". The pending "13" is dropped, and checkMenuProcess then returns at its empty
            // NextVersion check.
            if (cloudVersion == now.CurrentVersion)
            {
                if (!string.IsNullOrEmpty(now.NextVersion))
                {
                    now.NextVersion = "";
                    CloudMenuSyncRepository.UpdateById(now, now.PId.ToString());
                }

                return;
            }

            // Matches only a one- or two-character negative number. "-1" matches, while "-10" has
            // three characters and falls through. Because && binds tighter than ||, the record is
            // written when CurrentVersion is non-null and not "0", or when a NextVersion is
            // pending. A null CurrentVersion with nothing pending is left alone.
            if (cloudVersion.Length < 3 && int.TryParse(cloudVersion, out int v) && v < 0)
            {
                if (now.CurrentVersion != null && now.CurrentVersion != "0" || !string.IsNullOrEmpty(now.NextVersion))
                {
                    now.NextVersion = "";
                    now.CurrentVersion = "0";
                    CloudMenuSyncRepository.UpdateById(now, now.PId.ToString());
                }

                return;
            }
            
            // The pending version is already known, so download progress is kept. Only a changed
            // effective time is copied to both the sync record and the version record, and the old
            // time is written to the log message.
            if (cloudVersion == now.NextVersion)
            {
                LogHelper.Info($"cloud version equals to local next version:" + cloudVersion);
                if (remoteMenuVerion.Data.effectiveTime != now.NextVersionEffectiveTime)
                {
                    LogHelper.Info($"change effective time to:" + remoteMenuVerion.Data.effectiveTime);
                    MenuSyncLogRepository.Add(new MenuSyncLog() 
                    {
                        CreatedAt = DateUtils.NowTime,
                        MenuVersion = remoteMenuVerion.Data.version,
                        OperationStep = "ChangeEffectiveTime",
                        Message = "old time:" + now.NextVersionEffectiveTime,
                        State = 1,
                        ReleatedId = ""
                    });
                    now.NextVersionEffectiveTime = remoteMenuVerion.Data.effectiveTime;
                    CloudMenuSyncRepository.UpdateById(now, now.PId.ToString());
                    
                    var record = CloudMenuVersionRepository.getByVersion(now.NextVersion);
                    record.EffectiveTime = remoteMenuVerion.Data.effectiveTime;
                    CloudMenuVersionRepository.UpdateById(record, record.PId.ToString());
                    
                }

                return;
            }
            // A different version replaces whatever was pending. Resetting the step to Init makes
            // checkMenuProcess download and merge again, discarding progress made on the earlier
            // pending version.
            now.NextVersionEffectiveTime = remoteMenuVerion.Data.effectiveTime;
            now.NextVersion = remoteMenuVerion.Data.version;
            now.NextVersionName = remoteMenuVerion.Data.versionName;
            now.NextVersionStep = MenuUpdateStep.Init;
            now.CanModifyCloudMenu = remoteMenuVerion.Data.canModifyCloudMenu;
            CloudMenuSyncRepository.UpdateById(now, now.PId.ToString());
            
            MenuSyncLogRepository.Add(new MenuSyncLog()
            {
                CreatedAt = DateUtils.NowTime,
                MenuVersion = remoteMenuVerion.Data.version,
                OperationStep = "Init",
                State = 1,
                ReleatedId = ""
            });
            
            // Each newly seen version gets its own record, starting at status Init. Later steps
            // update it through getByVersion.
            var newRecord = new CloudMenuVersion();
            newRecord.EffectiveTime = remoteMenuVerion.Data.effectiveTime;
            newRecord.MenuVersion = remoteMenuVerion.Data.version;
            newRecord.MenuDisplayName = remoteMenuVerion.Data.menuDisplayName;
            newRecord.MenuDescription = remoteMenuVerion.Data.menuDescription;
            newRecord.MenuId = remoteMenuVerion.Data.menuId;
            newRecord.CreatedAt = DateUtils.NowTime;
            newRecord.UpdatedAt = DateUtils.NowTime;
            newRecord.UpdateStaus = CloudMenuUpdateStatus.Init;
            newRecord.VersionName = remoteMenuVerion.Data.versionName;
            CloudMenuVersionRepository.Add(newRecord);
            LogHelper.Info($"add cloud menu version complete, {newRecord.MenuVersion},{newRecord.VersionName}");
        }

        /// <summary>
        /// Fetches the full menu of the pending version. On success it returns the saved file path;
        /// on failure it returns "" and leaves the stored step unchanged, and checkMenuProcess
        /// takes "" as a reason to stop. The file is named after the version in the reply, under
        /// Download/Menu beside the application base directory. It is written by re-serializing the
        /// parsed object, so it is not the raw response body. An existing file of that name is
        /// overwritten.
        /// </summary>
        public string DownloadCloudMenu(CloudMenuSync localItem)
        {
            String nextVersion = localItem.NextVersion;
            string url = $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/manage-menu/client/{QuokkaStaticConfig.MerchantId}/menus";
            // 发送 HTTP GET 请求并反序列化响应
            var remoteMenu = new HttpHelper<CloudMenuContainer>().HTTPGet(url, new
            {
                branchId = QuokkaStaticConfig.BranchId,
                version = nextVersion
            }, new JsonSerializerSettings()
            {
                Converters = new List<JsonConverter>
                {
                    new DateTimeJsonConverter()
                }
            });
            if (!remoteMenu.isSuccess())
            {
                LogHelper.Info($"query cloud menu detail failed version {nextVersion}, code {remoteMenu.Code}, message: {remoteMenu.Message}");
                return "";
            }
            string filePath=Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Download","Menu");
            if (!Directory.Exists(filePath))
            {
                // CreateDirectory also creates the missing Download parent.
                Directory.CreateDirectory(filePath);
            }
            filePath=Path.Combine(filePath, remoteMenu.Data.Version+".json");
            File.WriteAllText(filePath, JsonConvert.SerializeObject(remoteMenu.Data));
            LogHelper.Info("Download menu file :"+filePath);
            // Storing the path and moving to JsonDownload lets later calls merge from this file
            // without downloading again.
            localItem.NextVersionFilePath = filePath;
            localItem.NextVersionStep = MenuUpdateStep.JsonDownload;
            CloudMenuSyncRepository.UpdateById(localItem, localItem.PId.ToString());
            
            MenuSyncLogRepository.Add(new MenuSyncLog()
            {
                CreatedAt = DateUtils.NowTime,
                MenuVersion = localItem.NextVersion,
                OperationStep = "DownloadJson",
                State = 1,
                ReleatedId = ""
            });
            LogHelper.Info($"change menu next step to {filePath}, version : {localItem.NextVersion}");
            return filePath;
        }

        /// <summary>
        /// For each prepare item whose ItemCode also exists in the live table, copies the
        /// device-side fields (sold-out state and time, sync flag, stock control, stock quantity,
        /// XeroAccountId) from the live row. Items that are new in the cloud version keep the
        /// values from the download. The lookup is linear per item. The method does not change
        /// NextVersionStep; it only logs.
        /// </summary>
        public void prepareLocalData()
        {
            //后台json文件，保留的产品ItemCode
            var prepareMenuItems = MenuItemRepository.getPrepares().ToList();
            var currentMenuItems = MenuItemRepository.getItemsWithVersion().ToList(); //本地菜单，用来写入授权信息

            foreach (var item in prepareMenuItems)
            {
                //待写入机器参数的菜单
                var local = currentMenuItems.Find(x => x.ItemCode == item.ItemCode);
                if (local != null)
                {
                    item.SoldOut = local.SoldOut;
                    item.SoldOutUpdateTime = local.SoldOutUpdateTime;
                    item.SoldOutSyncFlag = local.SoldOutSyncFlag;
                    item.StockControl = local.StockControl;
                    item.XeroAccountId = local.XeroAccountId;
                    item.StockQty = local.StockQty;
                    MenuItemRepository.UpdatePrepareData(item, item.ItemCode);
                }
            }
            LogHelper.Info($"prepareLocalExtraData complete");
            var cloudMenuSync = CloudMenuSyncRepository.GetMenu();
            
            this.MenuSyncLogRepository.Add(new MenuSyncLog()
            {
                CreatedAt = DateUtils.NowTime,
                MenuVersion = cloudMenuSync.NextVersion,
                OperationStep = "PrepareLocalExtraData",
                State = 1,
                ReleatedId = ""
            });
        }

        /// <summary>
        /// Compares live rows (getItemsWithVersion) with prepare rows (getPrepares) by code, for
        /// menu items and for categories, and sets a deal method on the prepare rows. A live row
        /// missing from the new version is copied into the prepare table as inactive with method 2,
        /// so the swap keeps it disabled instead of dropping it. A prepare row whose local Version
        /// differs gets 2, a row absent locally gets 1, and an unchanged Version gets no call.
        /// Example: live A(v1), B(v2) and new B(v3), C(v1) give A added inactive with 2, B 2, and C
        /// 1.
        /// </summary>
        public void handlDealMethod()
        {
            //数据源
            CloudMenuContainer preMenuContainer = new CloudMenuContainer();
            preMenuContainer.MenuItemList = MenuItemRepository.getItemsWithVersion().ToList();
            preMenuContainer.CategoryList = MenuCategoryRepository.getItemsWithVersion().ToList();
            
            //提前下载的数据源
            CloudMenuContainer aftMenuContainer = new CloudMenuContainer();
            // The prepare lists are materialized before the first loop adds rows, so the rows
            // added for missing live items are not visited again by the second loop.
            aftMenuContainer.MenuItemList = MenuItemRepository.getPrepares().ToList();
            aftMenuContainer.CategoryList = MenuCategoryRepository.getPrepares().ToList();

            //菜品
            foreach (var localItem in preMenuContainer.MenuItemList)
            {
                //如果新版本不存在当前菜品，标记成下架
                if (aftMenuContainer.MenuItemList.Any(x => x.ItemCode == localItem.ItemCode) == false)
                {
                    //标记已下架
                    localItem.Active = false;
                    MenuItemRepository.addPrepare(localItem);
                    MenuItemRepository.updatePrepareDealMethod(localItem.ItemCode, 2); //下架
                }
            }
            foreach (var preItem in aftMenuContainer.MenuItemList)
            {
                //以下架菜品，如果新版本中存在
                if (preMenuContainer.MenuItemList.Any(x => x.ItemCode == preItem.ItemCode))
                {
                    if (preMenuContainer.MenuItemList.Find(x => x.ItemCode == preItem.ItemCode).Version != preItem.Version)
                    {
                        MenuItemRepository.updatePrepareDealMethod(preItem.ItemCode, 2); //2，覆盖
                    }
                }
                else
                {
                    //菜品不存在，直接新增
                    MenuItemRepository.updatePrepareDealMethod(preItem.ItemCode , 1);
                }
            }
            LogHelper.Info($"deal MenuItem UpdateMethod complete");
            //分类
            //如果有分类重复的，删除后添加副本的数据
            foreach (var localItem in preMenuContainer.CategoryList)
            {
                //如果新版本不存在当前菜品，标记成下架
                if (aftMenuContainer.CategoryList.Any(x => x.Code == localItem.Code) == false)
                {
                    //标记已下架
                    localItem.Enable = false;
                    MenuCategoryRepository.addPrepare(localItem);
                    MenuCategoryRepository.updatePrepareDealMethod(localItem.Code , 2); //下架
                }
            }
            foreach (var preItem in aftMenuContainer.CategoryList)
            {
                //以下架菜品，如果新版本中存在
                if (preMenuContainer.CategoryList.Any(x => x.Code == preItem.Code))
                {
                    if (preMenuContainer.CategoryList.Find(x => x.Code == preItem.Code).Version != preItem.Version)
                    {
                        MenuCategoryRepository.updatePrepareDealMethod(preItem.Code, 2); //覆盖
                    }
                }
                else
                {
                    //菜品不存在，直接新增
                    MenuCategoryRepository.updatePrepareDealMethod(preItem.Code , 1);
                }
            }
            // Groups the prepare items by ItemCode and keeps only codes with more than one row.
            // For each such group the first row is passed to RemovePrepareById and then added back
            // with addPrepare.
            var itemsDup = MenuItemRepository.getPrepares().ToList()
              .GroupBy(x => x.ItemCode).Where(x => x.ToList().Count > 1);
            if (itemsDup != null && itemsDup.Count() > 0)
            {
                foreach (var itemDup in itemsDup)
                {
                    if (itemDup.ToList().Count>0)
                    {
                        var item = itemDup.ToList()[0];
                        MenuItemRepository.RemovePrepareById(item);
                        MenuItemRepository.addPrepare(item);
                    }
                }
            }
            //分类
            var categorysDup = MenuCategoryRepository.getPrepares().ToList()
              .GroupBy(x => x.Code).Where(x => x.ToList().Count > 1);
            if (categorysDup != null && categorysDup.Count() > 0 )
            {
                foreach (var categoryDup in categorysDup)
                {
                    if (categoryDup.ToList().Count > 0)
                    {
                        var item = categoryDup.ToList()[0];
                        MenuCategoryRepository.RemovePrepareById(item);
                        MenuCategoryRepository.addPrepare(item);
                    }
                }
            }
            LogHelper.Info($"deal Category UpdateMethod complete");
            //新数据写入完成后。大概率可以进入确认界面
            var cloudMenuSync = CloudMenuSyncRepository.GetMenu();
            // DealMethodFillComplete is the first step at which checkMenuProcess accepts a forced
            // update without merging again.
            cloudMenuSync.NextVersionStep = MenuUpdateStep.DealMethodFillComplete;
            CloudMenuSyncRepository.UpdateById(cloudMenuSync, cloudMenuSync.PId.ToString());
            this.MenuSyncLogRepository.Add(new MenuSyncLog()
            {
                CreatedAt = DateUtils.NowTime,
                MenuVersion = cloudMenuSync.NextVersion,
                OperationStep = "HandleDealMethod",
                State = 1,
                ReleatedId = ""
            });
            var cloudMenuVersion = CloudMenuVersionRepository.getByVersion(cloudMenuSync.NextVersion);
            if (cloudMenuVersion != null)
            {
                cloudMenuVersion.UpdateStaus = CloudMenuUpdateStatus.PrepareComplete;
                cloudMenuVersion.UpdatedAt = DateUtils.NowTime;
                CloudMenuVersionRepository.UpdateById(cloudMenuVersion, cloudMenuVersion.PId.ToString());
            }
        }

        
        /// <summary>
        /// Swaps every prepare table into its live table and promotes the pending version to
        /// current. The work runs under the "Menu_In_Updating" lock, which is released in finally,
        /// and that includes the early return when nothing is pending. The replacements and record
        /// updates happen inside one UnitOfWork, and Complete is called only after all of them
        /// succeed. Any error is logged and rethrown so that the caller can call rollbackMenu.
        /// </summary>
        public void confirmMenuUpdate()
        {
            try
            {
                SimpleSyncLocker.Lock("Menu_In_Updating");
                var cloudMenuSync = CloudMenuSyncRepository.GetMenu();
                if (string.IsNullOrEmpty(cloudMenuSync.NextVersion))
                {
                    return;
                }

                #region 验证数据

                var cloudMenuContainer = new CloudMenuContainer();
                cloudMenuContainer.MenuItemList = MenuItemRepository.getPrepares().ToList();
                cloudMenuContainer.CategoryList = MenuCategoryRepository.getPrepares().ToList();
                cloudMenuContainer.CategoryMenuItemList = CategoryMenuItemRepository.getPrepares().ToList();

                #endregion

                using (var uow = new UnitOfWork())
                {
                    //删除现有菜单
                    MenuCategoryRepository.replaceAllWithPrepares();
                    LogHelper.Info($"confirm Category Update complete");
                    MenuItemRepository.replaceAllWithPrepares();
                    LogHelper.Info($"confirm Menu Item Update complete");
                    CategoryMenuItemRepository.replaceAllWithPrepares();
                    LogHelper.Info($"confirm CategoryMenuItem Update complete");
                    MenuItemRelationRepository.replaceAllWithPrepares();
                    InstructionLinkRepository.replaceAllWithPrepares();
                    InstructionLinkGroupRepository.replaceAllWithPrepares();
                    MenuGroupRepository.replaceAllWithPrepares();
                    MenuGroupLinkCategoryRepository.replaceAllWithPrepares();
                    MenuGroupTimesRepository.replaceAllWithPrepares();
                    SubItemGroupRepository.replaceAllWithPrepares();
                    SubmenuLinkDetailRepository.replaceAllWithPrepares();
                    SubmenuLinkHeadRepository.replaceAllWithPrepares();
                    CourseRepository.replaceAllWithPrepares();
                    ItemGroupRepository.replaceAllWithPrepares();
                    presetNoteGroupRepository.replaceAllWithPrepares();
                    presetNotesRepository.replaceAllWithPrepares();
                    IngredientsInfoRepository.replaceAllWithPrepares();
                    ItemTagRepository.replaceAllWithPrepares();
                    MenuItemTagRepository.replaceAllWithPrepares();
                    LogHelper.Info($"confirm Other Item Update complete");

                    //更新版本
                    cloudMenuSync.NextVersionStep = MenuUpdateStep.Finish;
                    // The pending version becomes the current one here. The pending fields are
                    // cleared further down.
                    cloudMenuSync.CurrentVersion = cloudMenuSync.NextVersion;
                    cloudMenuSync.CurrentVersionName = cloudMenuSync.NextVersionName;
                    cloudMenuSync.CurrentVersionConfirmAt = DateUtils.NowTime;
                    
                    // Looks at the picture jobs of the version that was just promoted. When none
                    // is unfinished, the version is Complete and the picture time is set if it was
                    // empty. Otherwise the version gets DataFinsh and the time is cleared, leaving
                    // downloadMenusPictures to mark it Complete later.
                    bool needDwonLoadPic = hasNotCompletePicDownloadJob(cloudMenuSync.CurrentVersion);
                    CloudMenuUpdateStatus newStatus = CloudMenuUpdateStatus.DataFinsh;
                    if (!needDwonLoadPic)
                    {
                        if (cloudMenuSync.CurrentVerPicDownloadAt == null)
                        {
                            cloudMenuSync.CurrentVerPicDownloadAt = DateUtils.NowTime;
                        }
                        newStatus = CloudMenuUpdateStatus.Complete;
                    }
                    else
                    {
                        cloudMenuSync.CurrentVerPicDownloadAt = null;
                    }
                    
                    // Clearing the pending fields and returning the step to Init lets
                    // queryCloudVersion record the next version. It also makes hasNewVersion
                    // return null.
                    cloudMenuSync.NextVersion = "";
                    cloudMenuSync.NextVersionEffectiveTime = null;
                    cloudMenuSync.NextVersionFilePath = "";
                    cloudMenuSync.NextVersionName = "";
                    cloudMenuSync.NextVersionStep = MenuUpdateStep.Init;
                    cloudMenuSync.NextVersionNotifyAt = null;
                    CloudMenuSyncRepository.UpdateById(cloudMenuSync, cloudMenuSync.PId.ToString());
                    
                    MenuSyncLogRepository.Add(new MenuSyncLog() { CreatedAt = DateUtils.NowTime, 
                        MenuVersion = cloudMenuSync.CurrentVersion, OperationStep ="ConfirmMenuUpdate", State = 1, ReleatedId = "" });
                    
                    
                    
                    var cloudMenuVersion = CloudMenuVersionRepository.getByVersion(cloudMenuSync.CurrentVersion);
                    if (cloudMenuVersion != null)
                    {
                        cloudMenuVersion.UpdateStaus = newStatus;
                        cloudMenuVersion.UpdatedAt = DateUtils.NowTime;
                        cloudMenuVersion.ConfirmFinishAt = DateUtils.NowTime;
                        CloudMenuVersionRepository.UpdateById(cloudMenuVersion, cloudMenuVersion.PId.ToString());
                    }
                    
                    // Called only after every replacement and record update above has succeeded.
                    // An exception skips it.
                    uow.Complete();
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
                throw e;
            }
            finally
            {
                SimpleSyncLocker.Release("Menu_In_Updating");
            }
        }

        /// <summary>
        /// Calls clearAddBackups on each of the 19 repositories whose backups rollbackMenu
        /// restores, and does so before the prepare tables are refilled. It then records
        /// BackupComplete, so a restart resumes at mainMergeStep from the downloaded file.
        /// </summary>
        public void backupMenus()
        {
            //备份所有菜品和category数据，用于版本回退
            MenuItemRepository.clearAddBackups();
            MenuItemRelationRepository.clearAddBackups();
            CategoryMenuItemRepository.clearAddBackups();
            InstructionLinkRepository.clearAddBackups();
            InstructionLinkGroupRepository.clearAddBackups();
            MenuCategoryRepository.clearAddBackups();
            MenuGroupRepository.clearAddBackups();
            MenuGroupLinkCategoryRepository.clearAddBackups();
            MenuGroupTimesRepository.clearAddBackups();
            SubItemGroupRepository.clearAddBackups();
            SubmenuLinkDetailRepository.clearAddBackups();
            SubmenuLinkHeadRepository.clearAddBackups();
            CourseRepository.clearAddBackups();
            ItemGroupRepository.clearAddBackups();
            presetNoteGroupRepository.clearAddBackups();
            presetNotesRepository.clearAddBackups();
            IngredientsInfoRepository.clearAddBackups();
            ItemTagRepository.clearAddBackups();
            MenuItemTagRepository.clearAddBackups();
            LogHelper.Info("backup Menus complete");
            //通知前台正在备份数据
            var cloudMenuSync = CloudMenuSyncRepository.GetMenu();
            cloudMenuSync.NextVersionStep = MenuUpdateStep.BackupComplete;
            CloudMenuSyncRepository.UpdateById(cloudMenuSync, cloudMenuSync.PId.ToString());
            this.MenuSyncLogRepository.Add(new MenuSyncLog()
            {
                CreatedAt = DateUtils.NowTime,
                MenuVersion = cloudMenuSync.NextVersion,
                OperationStep = "BackupMenus",
                State = 1,
                ReleatedId = ""
            });
        }

        /// <summary>
        /// Hands each list of the parsed container to the matching repository's clearAddPrepares,
        /// for the same 19 repositories as the backup. It then records PrepareDataImported.
        /// addPictureDownloadJob has to run after this, because it reads the prepare menu items
        /// that were just written.
        /// </summary>
        public void addPrepareMenus(CloudMenuContainer cloudMenuContainer)
        {
            //菜品
            MenuItemRepository.clearAddPrepares(cloudMenuContainer.MenuItemList);
            MenuItemRelationRepository.clearAddPrepares(cloudMenuContainer.MenuItemRelationList);
            CategoryMenuItemRepository.clearAddPrepares(cloudMenuContainer.CategoryMenuItemList);
            InstructionLinkRepository.clearAddPrepares(cloudMenuContainer.InstructionLinkList);
            InstructionLinkGroupRepository.clearAddPrepares(cloudMenuContainer.InstructionLinkGroupList);
            //菜单分类
            MenuCategoryRepository.clearAddPrepares(cloudMenuContainer.CategoryList);
            //菜品组
            MenuGroupRepository.clearAddPrepares(cloudMenuContainer.MenuGroupList);
            MenuGroupLinkCategoryRepository.clearAddPrepares(cloudMenuContainer.MenuGroupLinkCategoryList);
            MenuGroupTimesRepository.clearAddPrepares(cloudMenuContainer.MenuGroupTimesList);
            SubItemGroupRepository.clearAddPrepares(cloudMenuContainer.SubItemGroupList);
            SubmenuLinkDetailRepository.clearAddPrepares(cloudMenuContainer.SubMenuLinkDetailList);
            SubmenuLinkHeadRepository.clearAddPrepares(cloudMenuContainer.SubMenuLinkHeadList);
            CourseRepository.clearAddPrepares(cloudMenuContainer.CourseList);
            ItemGroupRepository.clearAddPrepares(cloudMenuContainer.ItemGroupList);
            presetNoteGroupRepository.clearAddPrepares(cloudMenuContainer.PresetNoteGroupList);
            presetNotesRepository.clearAddPrepares(cloudMenuContainer.PresetNotesList);
            IngredientsInfoRepository.clearAddPrepares(cloudMenuContainer.IngredientsList);
            ItemTagRepository.clearAddPrepares(cloudMenuContainer.ItemTagList);
            MenuItemTagRepository.clearAddPrepares(cloudMenuContainer.MenuItemTagList);
            LogHelper.Info("add prepare menu data to db complete");
            //通知前台正在写入菜单数据
            var cloudMenuSync = CloudMenuSyncRepository.GetMenu();
            cloudMenuSync.NextVersionStep = MenuUpdateStep.PrepareDataImported;
            CloudMenuSyncRepository.UpdateById(cloudMenuSync, cloudMenuSync.PId.ToString());
            
            this.MenuSyncLogRepository.Add(new MenuSyncLog()
            {
                CreatedAt = DateUtils.NowTime,
                MenuVersion = cloudMenuSync.NextVersion,
                OperationStep = "AddPrepareMenus",
                State = 1,
                ReleatedId = ""
            });
            addPictureDownloadJob();
        }

        /// <summary>
        /// True when any picture record of the given menu version has a status other than Success.
        /// A version with no picture records gives false, so it counts as complete.
        /// </summary>
        public bool hasNotCompletePicDownloadJob(String menuVersion)
        {
            return this.CloudMenuPictureRepository.queryByMenuVersion(menuVersion).Where(x=> x.DownloadStatus != CloudFileDownloadStatus.Success).Count() > 0;
        }
        
        /// <summary>
        /// Queues one picture record for each prepare item with a positive Version and a cloud
        /// address, unless a record for that ItemCode and Version already exists. A repeated merge
        /// therefore adds no duplicates, while a new item Version gets a new record. Example: item
        /// "A" at version 3 with an address and no record gets an Init record. On a later merge
        /// with "A" still at 3, nothing is added.
        /// </summary>
        public void addPictureDownloadJob()
        {
            var allMenus = MenuItemRepository.getPrepares().ToList();
            foreach (var menu in allMenus.Where(x=>x.Version > 0 && !string.IsNullOrEmpty(x.PictureCloudAddr)))
            {
                var  cloudMenuPicture = CloudMenuPictureRepository.queryByVersion(menu.ItemCode, menu.Version);
                if (cloudMenuPicture == null)
                {
                    cloudMenuPicture = new CloudMenuPicture()
                    {
                        CloudAddr = menu.PictureCloudAddr,
                        DownloadStatus = CloudFileDownloadStatus.Init,
                        ItemCode = menu.ItemCode,
                        CreatedAt = DateUtils.NowTime,
                        ItemVersion = menu.Version,
                        MenuVersion = menu.MenuVersion,
                        UpdatedAt = DateUtils.NowTime,
                        DownloadAt = null
                    };
                    CloudMenuPictureRepository.Add(cloudMenuPicture);
                }
            }
        }

        //job
        public void downloadMenusPictures()
        {
            var itemsLeft = CloudMenuPictureRepository.listNotDownloadItems();
            if (itemsLeft.Count() == 0)
            {
                return;
            }
            // Despite its name this list holds prepare rows. The confirm swap copies prepare rows
            // into the live table, so a path set here survives it.
            var currentMenus = MenuItemRepository.getPrepares().ToList();
            foreach (var pic in itemsLeft)
            {
                try
                {
                    // Throttles retries. After more than 10 failures a picture is retried only
                    // once its last update is over 6 hours old, and after more than 100 failures
                    // it is never retried. Example: RetryTimes 11 with the last failure 2 hours
                    // ago is skipped; the same picture at 7 hours is tried again.
                    if (pic.RetryTimes > 10 && pic.UpdatedAt > DateUtils.NowTime.AddHours(-6))
                    {
                        continue;
                    }

                    if (pic.RetryTimes > 100)
                    {
                        continue;
                    }
                    var filePath = FileUtils.DownLoadNetImage(pic.CloudAddr, ImageBuzType.Menu, QuokkaStaticConfig.Settings.Environment, 
                        QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
                    pic.LocalAddr = filePath;
                    pic.DownloadStatus = CloudFileDownloadStatus.Success;
                    pic.UpdatedAt = DateUtils.NowTime;
                    pic.SyncItemAddrAt = DateUtils.NowTime;
                    pic.DownloadAt = DateUtils.NowTime;
                    CloudMenuPictureRepository.UpdateById(pic, pic.PId.ToString());
                    // Updates the prepare row only when its Version still matches the picture's
                    // ItemVersion, so a picture from an older item version does not overwrite a
                    // newer row.
                    var menuItem = currentMenus.FirstOrDefault(x => x.ItemCode == pic.ItemCode && x.Version == pic.ItemVersion);
                    if (menuItem != null)
                    {
                        menuItem.PicturePath = filePath;
                        menuItem.PictureCloudAddr = pic.CloudAddr;
                        MenuItemRepository.UpdatePrepareData(menuItem, menuItem.ItemCode);
                        //后台数据立即生效
                        var menuItem2 = MenuItemRepository.getItemVersion(menuItem.ItemCode);
                        if (menuItem2 != null && menuItem2.Version == pic.ItemVersion)
                        {
                            menuItem2.PicturePath = filePath;
                            menuItem2.PictureCloudAddr = pic.CloudAddr;
                            MenuItemRepository.UpdateById(menuItem2, menuItem2.ItemCode);
                        }
                    }
                    LogHelper.Info($"dowonload pic complete, item code:{pic.ItemCode}");
                }
                catch (Exception e)
                {
                    LogHelper.Error(e, $"download img error: item code {pic.ItemCode}");
                    pic.DownloadStatus = CloudFileDownloadStatus.Failed;
                    pic.UpdatedAt = DateUtils.NowTime;
                    // The failure count feeds the throttle checks at the top of the loop.
                    pic.RetryTimes += 1;
                    CloudMenuPictureRepository.UpdateById(pic, pic.PId.ToString());
                }
                
            }

            var cloudMenuSync = CloudMenuSyncRepository.GetMenu();
            //检测当前菜单所有图片下载完成，改为新增菜单后，可能有更新但是进入不了图片下载流程
            if (cloudMenuSync.CurrentVerPicDownloadAt == null)
            {
                var preMenuItemList = MenuItemRepository.getPrepares().ToList();
                if (!preMenuItemList.Any(x => x.MenuVersion == cloudMenuSync.CurrentVersion
                                             && !string.IsNullOrEmpty(x.PictureCloudAddr) && string.IsNullOrEmpty(x.PicturePath)))
                {
                    cloudMenuSync.CurrentVerPicDownloadAt = DateUtils.NowTime;
                    CloudMenuSyncRepository.UpdateById(cloudMenuSync, cloudMenuSync.PId.ToString());
                    this.MenuSyncLogRepository.Add(new MenuSyncLog()
                    {
                        CreatedAt = DateUtils.NowTime,
                        MenuVersion = cloudMenuSync.CurrentVersion,
                        OperationStep = "PicDownloadComplete",
                        State = 1,
                        ReleatedId = ""
                    });
                    var cloudMenuVersion = CloudMenuVersionRepository.getByVersion(cloudMenuSync.CurrentVersion);
                    if (cloudMenuVersion != null)
                    {
                        cloudMenuVersion.UpdateStaus = CloudMenuUpdateStatus.Complete;
                        cloudMenuVersion.UpdatedAt = DateUtils.NowTime;
                        cloudMenuVersion.PicDownloadAt = DateUtils.NowTime;
                        CloudMenuVersionRepository.UpdateById(cloudMenuVersion, cloudMenuVersion.PId.ToString());
                    }
                }

                return;
            }
            if (string.IsNullOrEmpty(cloudMenuSync.NextVersion))
            {
                return;
            }
            if (MenuSyncLogRepository.queryLog(cloudMenuSync.NextVersion, "picDownloadComplete").Any())
            {
                return;
            }
            //图片已经全部下载完成
            var preMenuItemList2 = MenuItemRepository.getPrepares().ToList();
            if (!preMenuItemList2.Any(x => x.MenuVersion == cloudMenuSync.NextVersion
                                          && !string.IsNullOrEmpty(x.PictureCloudAddr) && string.IsNullOrEmpty(x.PicturePath)))
            {
                this.MenuSyncLogRepository.Add(new MenuSyncLog()
                {
                    CreatedAt = DateUtils.NowTime,
                    MenuVersion = cloudMenuSync.NextVersion,
                    OperationStep = "PicDownloadComplete",
                    State = 1,
                    ReleatedId = ""
                });
            }
        }

        /// <summary>
        /// Returns every known version, newest CreatedAt first. The version equal to CurrentVersion
        /// is flagged IsActive, and the pending NextVersion is flagged CanUpdate when its State
        /// equals 2.
        /// </summary>
        public IEnumerable<CloudMenuVersionDTO> List()
        {
            CloudMenuSync now = CloudMenuSyncRepository.GetMenu();

         var allVersions =  CloudMenuVersionDTO.Map(CloudMenuVersionRepository.ListAll()).OrderBy(x => x.CreatedAt).Reverse();
         foreach (var version in allVersions)
         {
             if (version.MenuVersion == now.CurrentVersion)
             {
                 version.IsActive = true;
             }

             if (version.MenuVersion == now.NextVersion && version.State == 2)
             {
                 version.CanUpdate = true;
             }
         }
            return allVersions;
        }
        
        /// <summary>
        /// Returns the pending version for display, or null when none is pending. It is also null
        /// when the version is "0", or when its first underscore-separated part is "0", as in
        /// "0_5". Example: "7_2" is split into "7" and "2" and passes, so its CloudMenuVersion
        /// record is mapped and returned.
        /// </summary>
        public CloudMenuVersionDTO hasNewVersion()
        {
            CloudMenuSync now = CloudMenuSyncRepository.GetMenu();
            if (string.IsNullOrEmpty(now.NextVersion))
            {
                return null;
            }
            if (now.NextVersion == "0")
            {
                return null;
            }

            var versionParts = now.NextVersion.Split('_');
            if (versionParts.Length >1 && versionParts[0] == "0")
            {
                return null;
            }
            var cloudMenuVersion = CloudMenuVersionRepository.getByVersion(now.NextVersion);
            return CloudMenuVersionDTO.Map(cloudMenuVersion);
        }

        /// <summary>
        /// Sends the notification at most until it succeeds for the current version. The service
        /// result is stored in NotifyStatus, so a false result leaves the record eligible on the
        /// next call. The merchant and branch come from RequestContext, which the caller's context
        /// must already have set.
        /// </summary>
        public void notifyEagle()
        {
            var menuJob = CloudMenuSyncRepository.GetMenu();
            if(menuJob == null) return;
            var cloudMenuVersion = CloudMenuVersionRepository.getByVersion(menuJob.CurrentVersion);
            if (cloudMenuVersion != null && ! cloudMenuVersion.NotifyStatus && cloudMenuVersion.MenuVersion == menuJob.CurrentVersion)
            {
                var notifyStatus = CloudMenuService.notifyForEagle(RequestContext.MerchantId, RequestContext.BranchId, cloudMenuVersion.MenuVersion);
                cloudMenuVersion.NotifyStatus = notifyStatus;
                CloudMenuVersionRepository.UpdateById(cloudMenuVersion, cloudMenuVersion.PId.ToString());
            }
        }

        /// <summary>
        /// 同步菜品的沽清数据
        /// 这个接口会被定时任务循环调用
        /// </summary>
        public void SyncMenuItemSoldOut()
        {
            // Each item is sent on its own Task.Run and none is awaited, so the method returns
            // before any reply arrives. Errors are handled inside SendOnlineSoldOut, because
            // nothing here observes the tasks.
            var syncItem = MenuItemRepository.SoldOutNeedToSync().ToList();
            syncItem.ForEach(item =>
            {
                Task.Run(() =>
                {
                    SendOnlineSoldOut(item);
                });
            });
        }

        /// <summary>
        /// Reports one item's sold-out state online. The item counts as sold out when it is
        /// flagged, or when it is stock-controlled with StockQty at or below zero. Example: SoldOut
        /// false, StockControl true and StockQty 0 send true. RequestContext is set on this worker
        /// thread before the call. Only a successful reply stores the new time and clears
        /// SoldOutSyncFlag; a null or failed reply leaves the row untouched.
        /// </summary>
        private void SendOnlineSoldOut(MenuItem menuItem)
        {
            try
            {
                LogHelper.Info("SoldOut Sync Start ItemCode: {0}", menuItem.ItemCode);
                var command = new MenuSoldOutReq
                {
                    productCode = menuItem.ItemCode,
                    soldOut = menuItem.SoldOut || (menuItem.StockControl && menuItem.StockQty <= 0),
                    soldOutUpdateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"),
                    operateBy = "system"
                };
                RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
                RespMessage<string> message = OnlineSettingService.OnlineSoldOut(command);
                if (message != null && message.isSuccess())
                {
                    menuItem.SoldOutUpdateTime = DateTime.Now;
                    menuItem.SoldOutSyncFlag = false;
                    MenuItemRepository.UpdateMenuItemSoldOutSync(menuItem.ItemCode, menuItem.SoldOutUpdateTime.Value, menuItem.SoldOutSyncFlag);
                    LogHelper.Info("SoldOut Sync End ItemCode: {0}", menuItem.ItemCode);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e, "SendOnlineSoldOut");
            }
        }

        /// <summary>
        /// 本地还在沽清的菜品去线上面校验
        /// </summary>
        public void MenuItemSoldOutCheck()
        {
            // ToList runs the query on the caller's thread before the background task starts. The
            // task runs without being awaited, and the result of the check is not used.
            var soldOutItems = MenuItemRepository.GetSoldOutItems().ToList();
            Task.Run(() =>
            {
                SoldOutCheck(soldOutItems.Select(item => item.ItemCode));
            });
        }


        /// <summary>
        /// Sends all given item codes in one request after setting RequestContext for this thread.
        /// The codes are enumerated twice, once for the request and once for the log line.
        /// </summary>
        private void SoldOutCheck(IEnumerable<string> itemCodes)
        {
            RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            MenuSoldOutCheckReq req = new MenuSoldOutCheckReq
            {
                itemCodes = itemCodes.ToList()
            };
            LogHelper.Info("SoldOut Check Start ItemCodes: {0}", JsonConvert.SerializeObject(itemCodes));
            OnlineSettingService.SoldOutCheck(req);
            LogHelper.Info("SoldOut Check End.", "SoldOutCheck");
        }

        /// <summary>
        /// 菜品库存同步
        /// </summary>
        private static bool AllMenuItemStockSyncFlag = true;

        public void SyncMenuItemStock()
        {
            if (AllMenuItemStockSyncFlag)
            {
                var syncItem = MenuItemRepository.StockNeedToSync().ToList();
                if (syncItem == null || syncItem.Count == 0)
                {
                    // An empty result returns with the flag still true, so the full sync is
                    // attempted again on the next call.
                    return;
                }
                var menuItemStocks = new List<MenuItemStock> { };
                foreach (var item in syncItem)
                {
                    var menuItemStock = new MenuItemStock();
                    menuItemStock.productCode = item.ItemCode;
                    menuItemStock.stock = item.StockQty;
                    menuItemStock.controlFlag = item.StockControl;
                    menuItemStocks.Add(menuItemStock);
                }
                var req = new MenuItemStockReq();
                req.menuItemStocks = menuItemStocks;
                SendOnlineStock(req);
                // The flag is cleared whatever the reply, including a null reply from a failed
                // send, so later calls use only the incremental path.
                AllMenuItemStockSyncFlag = false;
            } else
            {
                var beginTime = DateTime.Now.AddDays(-1);
                var endTime = DateTime.Now;
                // Reads the unsynced "MenuItemStock" bus records from the last 24 hours, passing 4
                // as given, and sends each item in a request of its own.
                var busNeedToSync = SyncBusDataTableService.ListPartionNotSyncBusData("MenuItemStock", 4, beginTime, endTime);
                foreach (var busItem in busNeedToSync)
                {
                    try
                    {
                        var menuItem = MenuItemRepository.GetById(busItem.BusNo);
                        if (menuItem == null)
                        {
                            // A bus record whose item no longer exists is marked SyncSuccess, so
                            // it is dropped rather than kept pending.
                            busItem.Status = (int)SyncBusStatusEnum.SyncSuccess;
                            SyncBusDataTableService.UpdateById(busItem, busItem.BuzId.ToString());
                            continue;
                        }
                        var menuItemStocks = new List<MenuItemStock> { };
                        var menuItemStock = new MenuItemStock();
                        menuItemStock.productCode = menuItem.ItemCode;
                        menuItemStock.stock = menuItem.StockQty;
                        menuItemStock.controlFlag = menuItem.StockControl;
                        menuItemStocks.Add(menuItemStock);
                        var req = new MenuItemStockReq();
                        req.menuItemStocks = menuItemStocks;
                        var message = SendOnlineStock(req);
                        // Only reply code "1000" counts as success. Any other reply, or null from
                        // SendOnlineStock, sets the status to Sending.
                        if (message != null && message.Code == "1000")
                        {
                            busItem.Status = (int)SyncBusStatusEnum.SyncSuccess;
                        } else
                        {
                            busItem.Status = (int)SyncBusStatusEnum.Sending;
                        }
                        SyncBusDataTableService.UpdateById(busItem, busItem.BuzId.ToString());
                    }
                    catch (Exception e)
                    {
                        // An exception is logged at Info, and the bus record keeps its status.
                        LogHelper.Info($"menuItem:{busItem.BusNo} 库存同步失败，失败原因:{e.Message ?? ""}");
                    }
                }
            }
        }

        /// <summary>
        /// Sets RequestContext on the current thread and posts the stock request. Any exception is
        /// logged and turned into a null return, which both callers treat as a failed send.
        /// </summary>
        private RespMessage<string> SendOnlineStock(MenuItemStockReq req)
        {
            try
            {
                LogHelper.Info("Stock Sync Start");
                RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
                return OnlineSettingService.OnlineSyncStock(req);
            }
            catch (Exception e)
            {
                LogHelper.Error(e, "SendOnlineStock");
                return null;
            }

        }
    }
}
