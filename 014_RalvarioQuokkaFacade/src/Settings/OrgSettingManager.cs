/*
 * Keeps stored organization settings and the in-memory branch context cache in step with branch
 * data fetched through the merchant facade, with every service resolved from the Ninject kernel on
 * access. InitializeAllRelateBranchInfo and SyncAllRelateBranchInfo both turn fetched branch info
 * into OrganizationSetting objects and pass them to AddOrUpdateOrgSettings. That method diffs them
 * against stored rows, saves new or changed rows, rebuilds branch contexts, and on chain-side
 * deployments runs an initial data check for each local-server branch. AddOrgSetting and
 * ValidateOrgSetting work on one branch at a time, and InitDefaultOrgSetting sets the request
 * context from static config outside chain-side deployments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Crm;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Dtos.CRM;

namespace Ralvario.Quokka.Facade.Settings
{
    /// <summary>
    /// 组织设置
    /// </summary>
    public class OrgSettingManager
    {
        /// <summary>
        /// 组织设置
        /// </summary>
        private static IOrganizationSettingService OrganizationSettingService
        {
            // Resolved from the kernel on every access rather than held in a field, so each use
            // gets whatever the container binding yields at that moment.
            get { return StaticUtility.Kernel.Get<IOrganizationSettingService>(); }
        }

        /// <summary>
        /// 商家
        /// </summary>
        private static MerchantFacade MerchantFacade => StaticUtility.Kernel.Get<MerchantFacade>();

        /// <summary>
        /// 升级接口
        /// </summary>
        private static UpgradeFacade UpgradeFacade => StaticUtility.Kernel.Get<UpgradeFacade>();

        /// <summary>
        /// 初始化所有门店上下文信息
        /// </summary>
        public static void InitBranchContexts()
        {
            // The dictionary is replaced before the service refills it, so a failure during refill
            // is only logged and leaves the cache empty or partly filled.
            try
            {
                //清空数据
                BranchContext.BranchDictionary = new System.Collections.Concurrent.ConcurrentDictionary<string, BranchContext>();
                //初始化内容
                OrganizationSettingService.InitBranchContexts();
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }

        }

        /// <summary>
        /// 初始化所有相关联的门店信息
        /// </summary>
        public static void InitializeAllRelateBranchInfo()
        {
            var merchantFacade = StaticUtility.Kernel.Get<MerchantFacade>();
            // Only chain-side deployments load branches here; a null list from the facade writes
            // nothing.
            if (StaticConfig.Settings.DeployType == DeployTypeEnum.ChainSide)
            {
                IList<BranchInfoDTO> list = merchantFacade.ListBranchInfo();
                if (list != null)
                {
                    // LocalServerPattern is cast straight to SysDeployModelEnum, so its numeric
                    // values must match the enum's.
                    AddOrUpdateOrgSettings(list.Select(x => new OrganizationSetting
                    {
                        BranId = x.BranchId,
                        MerId = x.MerchantId,
                        Live = true,
                        SystemToken = x.SystemToken,
                        BranchZoneId = x.BranchZoneId,
                        SysDeployModel = (SysDeployModelEnum)x.LocalServerPattern,
                        Currency = x.Currency,
                        Iso2 = x.Iso2,
                        Iso3 = x.Iso3,
                    }));
                }
            }
        }

        /// <summary>
        /// 同步WEB门店
        /// </summary>
        public static void SyncAllRelateBranchInfo()
        {
            var merchantFacade = StaticUtility.Kernel.Get<MerchantFacade>();
            var orgSettings = OrganizationSettingService.ListAll();
            if (orgSettings != null)
            {
                var warehousePushList = new List<OrganizationSetting>();
                foreach (var orgSetting in orgSettings)
                {
                    // The context is set before the empty-id check, so each GetBranchInfo call
                    // below runs under that row's merchant and branch.
                    RequestContext.SetValue(orgSetting.MerId, orgSetting.BranId);
                    if (string.IsNullOrEmpty(orgSetting.MerId) || string.IsNullOrEmpty(orgSetting.BranId))
                    {
                        continue;
                    }
                    // A branch the facade returns null for is left out of the push list, and its
                    // stored row is neither removed nor changed.
                    BranchInfoDTO branArea = merchantFacade.GetBranchInfo(orgSetting.MerId, orgSetting.BranId);
                    if (branArea != null)
                    {
                        warehousePushList.Add(new OrganizationSetting
                        {
                            BranId = branArea.BranchId,
                            MerId = branArea.MerchantId,
                            Live = true,
                            SystemToken = branArea.SystemToken,
                            BranchZoneId = branArea.BranchZoneId,
                            Currency = branArea.Currency,
                            Iso2 = branArea.Iso2,
                            Iso3 = branArea.Iso3,
                            SysDeployModel = (SysDeployModelEnum)branArea.LocalServerPattern
                        });
                    }
                }
                // With an empty list nothing is marked new or dirty, so no save or context rebuild
                // follows.
                AddOrUpdateOrgSettings(warehousePushList);
            }
        }

        /// <summary>
        /// 增加组织设置
        /// </summary>
        /// <param name="orgSettings"></param>
        private static void AddOrUpdateOrgSettings(IEnumerable<OrganizationSetting> orgSettings)
        {
            // Collects entries whose incoming deploy model is LocalServerNormal, whether or not
            // any field changed.
            var changeOrgSettings = new List<OrganizationSetting>();
            var oldSettings = OrganizationSettingService.ListAll().ToList();
            foreach (var orgSetting in orgSettings)
            {
                // Encrypting first lets the comparison below use EncryptSystemToken against the
                // stored encrypted value instead of plaintext tokens.
                orgSetting.EncryptFields();
                // Matching is on the MerId and BranId pair; because new entries are appended to
                // oldSettings, a later duplicate in the input updates the first one rather than
                // adding a second row.
                var oldSetting = oldSettings.FirstOrDefault(x => x.MerId == orgSetting.MerId && x.BranId == orgSetting.BranId);
                if (oldSetting != null)
                {
                    // Live and other fields are not compared, so a difference only in those does
                    // not mark the row dirty.
                    if (oldSetting.BranchZoneId != orgSetting.BranchZoneId
                        || oldSetting.EncryptSystemToken != orgSetting.EncryptSystemToken
                        || oldSetting.SysDeployModel != orgSetting.SysDeployModel
                        || oldSetting.Currency != orgSetting.Currency
                        || oldSetting.Iso2 != orgSetting.Iso2
                        || oldSetting.Iso3 != orgSetting.Iso3
                        )
                    {
                        oldSetting.BranchZoneId = orgSetting.BranchZoneId;
                        oldSetting.SystemToken = orgSetting.SystemToken;
                        oldSetting.EncryptSystemToken = orgSetting.EncryptSystemToken;
                        oldSetting.SysDeployModel = orgSetting.SysDeployModel;
                        oldSetting.Currency = orgSetting.Currency;
                        oldSetting.Iso2 = orgSetting.Iso2;
                        oldSetting.Iso3 = orgSetting.Iso3;
                        oldSetting.MarkDirty();
                    }
                    // Added even when nothing changed, so every sync repeats the initial data
                    // check for local-server branches.
                    if (orgSetting.SysDeployModel == SysDeployModelEnum.LocalServerNormal)
                    {
                        changeOrgSettings.Add(oldSetting);
                    }
                }
                else
                {
                    orgSetting.MarkNew();
                    oldSettings.Add(orgSetting);
                    if (orgSetting.SysDeployModel == SysDeployModelEnum.LocalServerNormal)
                    {
                        changeOrgSettings.Add(orgSetting);
                    }
                }
            }
            // Rows marked new or dirty are not clean; only these are saved, and contexts are
            // rebuilt only when something was written.
            if (oldSettings.Any(x => !x.IsClean()))
            {
                OrganizationSettingService.SaveOrUpdate(oldSettings.Where(x => !x.IsClean()));
                OrganizationSettingService.InitBranchContexts();
            }
            //组织设置本地服务发生改变, 要看下是否要更新初始数据
            if (changeOrgSettings.Any() && StaticConfig.Settings.DeployType == DeployTypeEnum.ChainSide)
            {
                foreach (var orgSetting in changeOrgSettings)
                {
                    //判断是否需要推送模板
                    RequestContext.SetValue(orgSetting.MerId, orgSetting.BranId);
                    UpgradeFacade.CheckInitialData();
                    RequestContext.ClearValue();
                }
            }
        }

        /// <summary>
        /// 增加组织设置
        /// </summary>
        /// <param name="merId"></param>
        /// <param name="branId"></param>
        /// <param name="systemToken"></param>
        /// <param name="sysDeployModel"></param>
        public static void AddOrgSetting(string merId, string branId, string systemToken, SysDeployModelEnum sysDeployModel)
        {
            // Only null ids are rejected; empty strings go on to the lookup.
            if (merId == null || branId == null)
            {
                return;
            }
            var exist = OrganizationSettingService.GetById(branId, merId);
            var isChange = false;
            if (exist == null)
            {
                isChange = true;
            }
            if (exist != null)
            {
                exist.DescryptFields();
                // Because of the trailing OR, this reduces to exist.SystemToken != systemToken;
                // for example a stored "" against an incoming null counts as a change.
                if (string.IsNullOrEmpty(exist.SystemToken) && !string.IsNullOrEmpty(systemToken) || exist.SystemToken != systemToken)
                {
                    isChange = true;
                }
            }
            if (isChange)
            {
                // The saved row is rebuilt from scratch with CloudOnly and an empty zone id;
                // currency and ISO codes are not set here.
                var item = new OrganizationSetting
                {
                    MerId = merId,
                    BranId = branId,
                    Live = true,
                    BranchZoneId = "",
                    SystemToken = systemToken,
                    EnableServer = true,
                    SysDeployModel = SysDeployModelEnum.CloudOnly
                };
                OrganizationSettingService.AddOrUpdateOrgSetting(item);
            }
        }

        /// <summary>
        /// 校验组织设置
        /// </summary>
        /// <param name="merId"></param>
        /// <param name="branId"></param>
        /// <param name="systemToken"></param>
        /// <param name="sysDeployModel"></param>
        public static BranchInfoDTO ValidateOrgSetting(string merId, string branId, string systemToken, SysDeployModelEnum sysDeployModel)
        {
            // Blank ids or token return null instead of throwing, unlike a token mismatch below,
            // which throws.
            if (string.IsNullOrWhiteSpace(merId) || string.IsNullOrWhiteSpace(branId) || string.IsNullOrWhiteSpace(systemToken))
            {
                return null;
            }
            // The branch context is registered with the caller's token before the token is checked
            // against the merchant service; a rejected token restores the previous entry of a known
            // branch, while an unknown branch still keeps its new entry.
            var previous = BranchContext.GetBranchContext(merId, branId);
            BranchContext.AddOrUpdateBranch(new BranchContext
            {
                MerId = merId,
                BranId = branId,
                SystemToken = systemToken,
                SysDeployModel = sysDeployModel
            });
            RequestContext.SetValue(merId, branId);
            BranchInfoDTO retVal = null;
            try
            {
                // Runs with the caller's token already in the branch context and request context,
                // so the lookup uses the candidate credentials.
                retVal = MerchantFacade.GetBranchInfo(merId, branId);
            }
            finally
            {
                // Being in finally, the previous entry of a known branch is also restored when
                // GetBranchInfo throws, and the exception then propagates.
                if (previous != null && (retVal == null || retVal.SystemToken != systemToken))
                {
                    BranchContext.AddOrUpdateBranch(previous);
                }
            }
            // Example: stored token "a", caller passes "b", service returns a branch with "a"; the
            // previous entry is restored and invalid_branch is thrown.
            if (retVal == null || retVal.SystemToken != systemToken)
            {
                throw new MessageException(QuokkaMessageType.invalid_branch);
            }
            return retVal;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <returns></returns>
        public static bool InitDefaultOrgSetting()
        {
            // Needs a non-chain-side deployment, initialized config and both ids present;
            // otherwise nothing is set and false is returned.
            if (QuokkaStaticConfig.DeployType != DeployTypeEnum.ChainSide
                && QuokkaStaticConfig.ConfigIsInitialized()
                && !string.IsNullOrWhiteSpace(QuokkaStaticConfig.MerchantId) && !string.IsNullOrWhiteSpace(QuokkaStaticConfig.BranchId))
            {
                // The request context is left set for the caller afterwards.
                RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
                return true;
            }
            return false;
        }
    }
}
