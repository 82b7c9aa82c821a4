/*
 * Drives the install-time profile configuration pages. The constructor loads the stored
 * QuokkaProfileSetting into a form model, decrypts its fields and stamps the device id. Index
 * shows that form to signed-in users, taking merchant and branch from the query or sending them to
 * Branch to choose one. SaveSetting encrypts, validates in Merchant deployments, commits and
 * re-initialises the settings. It then restarts the application, registers the org setting and
 * returns a page that goes to logout after a countdown. InitBranch and DoInitBranch run branch
 * initialisation, but only outside Merchant deployments.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Ninject;
using System;
using System.Drawing.Printing;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.core.Models;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Settings;
using Ralvario.Quokka.Online.Service.Dommain.Gateway;

namespace Ralvario.Quokka.Api.Controllers;

[ApiExplorerSettings(IgnoreApi = true)]
public class InstallController:Controller
{
    /// <summary>
    /// Built once per controller instance in the constructor. SaveSetting takes its redirect base
    /// from this loaded copy, not from the posted form.
    /// </summary>
    ProfileSettingModel profileSetting;
    public AuthFacade AuthFacade => StaticUtility.Kernel.Get<AuthFacade>();
    /// <summary>
    /// Loaded when the controller is created and used by SaveSetting to restart the application.
    /// </summary>
    private ApplicationManager appManager = ApplicationManager.Load();
    public InstallController(IConfiguration configuration)
    {
        profileSetting = new ProfileSettingModel();
        var qps = QuokkaProfileSetting.Load();
        if (qps != null)
        {
            // Copies only when a stored setting exists. Otherwise the model keeps its defaults,
            // though the decrypt and device-id steps below still run.
            Infrastructure.Common.Utilities.EntityUtils.CopySimplePropeties(qps.ProfileSetting, profileSetting, false);
        }
        profileSetting.DescryptFields();
        profileSetting.SystemUniqueId = QuokkaStaticConfig.SysDeviceId;
    }
    public ActionResult Index()
    {
        // Unauthenticated users are sent to Account/Login.
        if(User!=null && User.Identity != null && User.Identity.IsAuthenticated)
        {
            if (!StaticConfig.Settings.SupportMultiMerchant)
            {
                // Query values override the stored ones only when both are non-blank. For example,
                // with only ?MerchantId=1 and a blank stored BranchId, the user goes to Branch
                // unless "manual" is also in the query.
                if (!string.IsNullOrWhiteSpace(Request.Query["MerchantId"].ToString()) &&
                !string.IsNullOrWhiteSpace(Request.Query["BranchId"].ToString()))
                {
                    profileSetting.MerchantId = Request.Query["MerchantId"].ToString();
                    profileSetting.BranchId = Request.Query["BranchId"].ToString();
                }
                else if (string.IsNullOrWhiteSpace(profileSetting.MerchantId) || string.IsNullOrWhiteSpace(profileSetting.BranchId))
                {
                    if (string.IsNullOrWhiteSpace(Request.Query["manual"].ToString()))
                    {
                        return RedirectToAction("Branch", "Install");
                    }
                }
            }
            else
            {
                // With multi-merchant support, the ids are cleared so the form shows them empty.
                profileSetting.MerchantId = null;
                profileSetting.BranchId = null;
                profileSetting.SystemUniqueId = null;
            }
            if(string.IsNullOrWhiteSpace(profileSetting.HttplistenPrefixes))
            {
                profileSetting.HttplistenPrefixes = "http://" + Request.Host.ToString();
            }
            return View(profileSetting);
        }
        return RedirectToAction("Login", "Account");
    }

    public ActionResult SaveSetting([FromForm] ProfileSettingModel setting)
    {
        // Cloud deployments get 404 here except in the QA environment.
        if(StaticConfig.Settings.DeployType==DeployTypeEnum.Cloud &&  StaticConfig.Environment!=RunEnvironmentTypeEnum.QA)
        {
            return NotFound();
        }
        
        // Encrypts the posted model before copying, so the committed setting holds encrypted
        // fields.
        setting.EncryptFields();
        var qps = new QuokkaProfileSetting();
        qps.ProfileSetting = new ProfileSetting();
        Infrastructure.Common.Utilities.EntityUtils.CopySimplePropeties(setting, qps.ProfileSetting,false);
        // Merchant deployments throw on any blank id or token, then validate the three values
        // before anything is saved.
        if(StaticConfig.Settings.DeployType==DeployTypeEnum.Merchant)
        {
            if(string.IsNullOrWhiteSpace(qps.ProfileSetting.MerchantId))
            {
                throw new Exception("MerchantId cannot be empty.");
            }
            if (string.IsNullOrWhiteSpace(qps.ProfileSetting.BranchId))
            {
                throw new Exception("BranchId cannot be empty.");
            }
            if(string.IsNullOrWhiteSpace(qps.ProfileSetting.SystemToken))
            {
                throw new Exception("SystemToken cannot be empty.");
            }
            OrgSettingManager.ValidateOrgSetting(qps.ProfileSetting.MerchantId, qps.ProfileSetting.BranchId, qps.ProfileSetting.SystemToken, SysDeployModelEnum.CloudOnly);
        }
        // The order is commit, then re-initialise profile settings, then restart, then register
        // the org setting.
        QuokkaProfileSetting.Commit(qps);

        RalvarioAppInitializer.InitProfileSettings();
        appManager.Restart();
        // RefreshOrgSetting
        OrgSettingManager.AddOrgSetting(qps.ProfileSetting.MerchantId, qps.ProfileSetting.BranchId, qps.ProfileSetting.SystemToken, SysDeployModelEnum.CloudOnly);
        string redictUrl = profileSetting.HttplistenPrefixes;
        if (redictUrl != null && redictUrl.Contains("*"))
        {
            redictUrl = redictUrl.Replace("*", Request.Host.Host);
        }
        if (redictUrl != null && !redictUrl.EndsWith("/"))
        {
            redictUrl = redictUrl + "/";
        }
        // The page counts down from 30, updating the span each second. At zero it sends the parent
        // window to the redirect base plus "Account/Logout".
        return new ContentResult
        {
            
            ContentType = "text/html",
            Content = @"
                <div>Configration saved, you need to restart server to continue.<span id='timeInterval'></span></div>
                <script language='javaScript' type='text/javaScript'>
                    let timeCount = 30;
                    setInterval(function () {
                        if(timeCount>0) {
                            timeCount--;
                            document.getElementById('timeInterval').innerText = timeCount.toString() + 's';
                            if (timeCount < 1) {
                                window.parent.location.href = '" + redictUrl + "Account/Logout'\r\n                            }\r\n                        }\r\n                    }, 1000);\r\n                </script>\r\n                "
        };
    }

    public ActionResult Branch()
    {
        var resp = AuthFacade.ListBranch();
        // A null response or an empty branch list sends the user to Account/Login instead.
        if(resp==null || resp.Data==null || resp.Data.RecordList==null || resp.Data.RecordList.Count() == 0)
        {
            return RedirectToAction("Login", "Account");
        }
    
        return View(resp.Data.RecordList);
    }

    [HttpGet]
    public ActionResult InitBranch()
    {
        // Only non-Merchant deployments may use branch initialisation.
        if (StaticConfig.Settings.DeployType == DeployTypeEnum.Merchant)
        {
            return NotFound();
        }
        return View();
    }
    [HttpPost]
    public ActionResult DoInitBranch()
    {
        if (StaticConfig.Settings.DeployType == DeployTypeEnum.Merchant)
        {
            return NotFound();
        }
        try
        {

            OrgSettingManager.InitializeAllRelateBranchInfo();
            // The outcome message goes into TempData so it survives the redirect back to
            // InitBranch.
            TempData["Message"] = $"Initialize Successful.";
        }
        catch (Exception ex)
        {
            // A failure is reported through the same TempData message rather than rethrown.
            TempData["Message"] = ex.Message;
        }
        return RedirectToAction("InitBranch", "Install");
    }
}
