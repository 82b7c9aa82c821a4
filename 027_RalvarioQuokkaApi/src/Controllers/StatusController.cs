/*
 * Serves GET maintenance endpoints under the route "Status/{action}": a health and version string,
 * application restart and start, sync database initialization, menu-sync table re-seeding,
 * database backup and reload, order repush, failed-log sync, branch refresh and image upload.
 * Facades and repositories come from the static Ninject kernel rather than constructor injection;
 * only the hosting environment is injected. InitSync runs in a fixed order: create the sync
 * database, then the sync table, then per-table triggers, then seed tables still at status 0, and
 * finally cache the initialized flag in KangarooConfig.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using System;
using System.Security.Cryptography;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Facade;
using Ralvario.Kangaroo.sync.Facade.core.DBScript;
using Ralvario.Kangaroo.Sync.Repository;
using Ralvario.Kangaroo.Sync.Service.Application;
using Ralvario.Kangaroo.Sync.Service.Application.impl;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.Facade.MenuSync;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Settings;
using Ralvario.Quokka.Facade.Sync;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.Controllers;

[Route("[controller]/[action]")]
[ApiExplorerSettings(IgnoreApi = true)]
[AllowAnonymous]
public class StatusController: Controller
{

    /// <summary>
    /// Each expression-bodied property calls the kernel on every access, so two reads in one action
    /// may return different objects, depending on how the binding is scoped.
    /// </summary>
    public SyncInitFacade syncInitFacade => StaticUtility.Kernel.Get<SyncInitFacade>();
    public DBScriptFacade dBScriptFacade => StaticUtility.Kernel.Get<DBScriptFacade>();
    public ISyncDataTableService syncDataTableService => StaticUtility.Kernel.Get<SyncDataTableService>();
    public ISyncInitialDataRepository initialDataRepository => StaticUtility.Kernel.Get<SyncInitialDataRepository>();
    public FileHandler fileHandler => StaticUtility.Kernel.Get<FileHandler>();
    public MenuSyncDealFacade menuSyncDealFacade => StaticUtility.Kernel.Get<MenuSyncDealFacade>();
    public PrintFacade PrintFacade => StaticUtility.Kernel.Get<PrintFacade>();
    public ISyncDataTableRepository syncDataTableRepository=> StaticUtility.Kernel.Get<SyncDataTableRepository>();
    public SyncTableLogFacade SyncTableLogFacade => StaticUtility.Kernel.Get<SyncTableLogFacade>();
    public MenuItemSetupFacade MenuItemSetupFacade => StaticUtility.Kernel.Get<MenuItemSetupFacade>();
    private IWebHostEnvironment _env;
    /// <summary>
    /// Loaded once per controller instance, and shared by Restart and Start.
    /// </summary>
    private ApplicationManager appManager = ApplicationManager.Load();
    public StatusController(IWebHostEnvironment env)
    {
        _env = env;
    }


    [HttpGet]
    [ActionName("Version")]
    public ContentResult Version()
    {
        // The "fff" specifier adds milliseconds, so successive calls can be told apart.
        var msg = $"Server is running,environment:{_env.EnvironmentName},server time:{DateUtils.LocalTime.ToString("yyyy-MM-dd HH:mm:ss.fff")}";
        return Content(msg);
    }
    [HttpGet]
    [ActionName("Restart")]
    public string Restart(string cmd)
    {
        // Both the Merchant deploy type and an authenticated identity are required; otherwise
        // nothing is called and "NOT ALLOW" is returned.
        if(StaticConfig.Settings.DeployType==DeployTypeEnum.Merchant && User.Identity.IsAuthenticated)
        {
            appManager.Restart();
            return "Restart";
        }
        return "NOT ALLOW";
    }
    [HttpGet]
    [ActionName("Start")]
    public string Start(string cmd)
    {
        if (StaticConfig.Settings.DeployType == DeployTypeEnum.Merchant && User.Identity.IsAuthenticated)
        {
            appManager.Start();
            return "Start";
        }
        return "NOT ALLOW";
    }
    [HttpGet]
    [ActionName("InitSync")]
    public string InitSync()
    {
        // The sync database and its table must exist before ListAll can return registered tables
        // and before triggers can be created on them.
        syncInitFacade.InitialSyncDb();
        syncInitFacade.InitialSyncTable();
        var tableList =syncDataTableRepository.ListAll();
        foreach (var syncTable in tableList)
        {
            syncInitFacade.CreateTriggerAndPId(syncTable.TableName);
        }

        // Runs after trigger creation.
        InitialExistData();

        bool isInit= initialDataRepository.CheckIsInitialized();
        // The result is stored in a static setting, so it is visible beyond this request.
        KangarooConfig.Is_Initialized = isInit;
        return "OK";
    }

    private void InitialExistData()
    {
        var tableList = syncDataTableRepository.ListAll();
        foreach (var syncTable in tableList)
        {
           bool isExist= syncDataTableService.IsInitialTableExist(syncTable.TableName);
            // Only tables with status 0 are seeded. Setting status to 1 and saving it means a
            // repeated InitSync skips tables that were already seeded.
            if(syncTable.Status==0)
            {
                initialDataRepository.InitData(syncTable.TableName);
                syncTable.Status = 1;
                // An existing DataReadyTime is kept, while SyncInitTime is overwritten on every
                // seeding.
                if (syncTable.DataReadyTime == null)
                {
                    syncTable.DataReadyTime = DateTime.Now;
                }
                syncTable.SyncInitTime = DateTime.Now;
                // The row is saved using the table name as its key.
                syncDataTableRepository.UpdateById(syncTable, syncTable.TableName);
            }
        }
    }
    [HttpGet]
    [ActionName("InitMenuSync")]
    public string InitMenuSync()
    {
        // The split does not trim, so spaces around the commas would become part of the table
        // names.
        var tableNames = KangarooConstant.ONLINE_MENU_SYNC_TABLES.Split(",");
        ReInitTables(tableNames);
        return "OK";
    }
    private bool ReInitTables(string[] tableNames)
    {
        
        foreach (var item in tableNames)
        {
            // A failure on one table is logged and the loop moves on to the rest, so the method
            // returns true even if every table failed.
            try
            {
                initialDataRepository.InitData(item);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }
        return true;
    }
    [HttpGet]
    [ActionName("BackupDbAndLog")]
    public string backupDbAndLog()
    {
        return fileHandler.backupDbAndLog();
    }
    [HttpGet]
    [ActionName("ReloadDb")]
    public string reloadDb()
    {
        // Reload runs only for an authenticated identity.
        return User.Identity.IsAuthenticated ? fileHandler.reloadDb() : "NOT ALLOW";
    }
    [HttpGet]
    [ActionName("test")]
    public string testCloudMenu()
    {
        var currentDatetime = DateTime.Now;
        var pcGMT = DateTime.UtcNow;
        // Gives the machine's local UTC offset. For example, at UTC+8 the difference is about 8
        // hours, giving 480 minutes, and rounding absorbs the tiny gap between the two clock
        // reads.
        var hoursdiff = currentDatetime - pcGMT;
        int ret = (int)Math.Round(hoursdiff.TotalMinutes);
        return "ok:" + ret.ToString();
    }
    [HttpGet]
    [ActionName("sync-orderi")]
    public string syncOrder(string startDay, string endDay)
    {
      // The day strings are passed through unparsed, so the facade decides their format.
      SyncTableLogFacade.repushOrderI(startDay, endDay);
        return "ok";
    }
    [HttpGet]
    [ActionName("sync-failed-log")]
    public string syncFailedLog()
    {
        
        SyncTableLogFacade.syncFailedLog();
        return "ok";
    }
    [HttpGet]
    [ActionName("refresh-branch-info")]
    public string refreshBranchInfo()
    {
        // This is a static call and does not go through the kernel.
        OrgSettingManager.SyncAllRelateBranchInfo();
        return "ok";
    }
    [HttpGet]
    [ActionName("upload-images")]
    public string uploadImages()
    {
        MenuItemSetupFacade.uploadImages();
        return "ok";
    }

}
