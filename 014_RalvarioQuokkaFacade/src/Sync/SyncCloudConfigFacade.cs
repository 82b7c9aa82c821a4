/*
 * Pulls configuration from a cloud service into local repositories, pushes local configuration
 * back to it, and downloads the pictures that a pull queues. SyncCloudData throttles itself, asks
 * getCloudConfigData for a CloudConfigDTO using the per-type times kept in
 * ConfigSyncLogRepository, then hands each ConfigTypeEnum value that is new or stale to
 * DoSyncCloudData. DoSyncCloudData writes that type's data and queues ConfigPictureDownload rows
 * for picture metas and some system parameters. DownloadConfigPicture consumes those rows in its
 * own call and writes the saved local paths back. The throttle times are static, so every instance
 * shares them, and the request context's merchant and branch ids choose the cloud URL.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Application.Impl;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Domain.Repository;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.General;
using static Ralvario.Quokka.Data.Service.Domain.Entity.PictureMeta;

namespace Ralvario.Quokka.Facade.Sync
{
    /// <summary>
    /// Holds no per-instance state besides its injected repositories and services; each public
    /// method does its own reads and writes against them.
    /// </summary>
    public class SyncCloudConfigFacade
    {
        /// <summary>
        /// Each property below is filled by Ninject property injection after the object is built,
        /// so none of them can be used from a constructor.
        /// </summary>
        [Inject]
        public IConfigSyncLogRepository ConfigSyncLogRepository { get; set; }
        [Inject]
        public IAccessMenuRepository AccessMenuRepository { get; set; }
        [Inject]
        public IDiscountSchemaRepository DiscountSchemaRepository { get; set; }
        [Inject]
        public IPaymentMethodRepository PaymentMethodRepository { get; set; }
        [Inject]
        public IPictureMetaRepository PictureMetaRepository { get; set; }
        [Inject]
        public IChargeScopeRepository ChargeScopeRepository { get; set; }
        [Inject]
        public ISpecialDayRepository SpecialDayRepository { get; set; }
        [Inject]
        public ITablePageRepository TablePageRepository { get; set; }
        [Inject]
        public ITableSetRepository TableSetRepository { get; set; }
        [Inject]
        public ISelfRepository SelfRepository { get; set; }
        [Inject]
        public IUserGroupRepository UserGroupRepository { get; set; }
        [Inject]
        public ISysParameterRepository SysParameterRepository { get; set; }
        [Inject]
        public IProfileRepository ProfileRepository { get; set; }
        [Inject]
        public IDefaultMenuDealRepository DefaultMenuDealRepository { get; set; }
        [Inject]
        public IOrganizationSettingRepository OrganizationSettingRepository { get; set; }
        [Inject]
        public IProfileService ProfileService { get; set; }
        [Inject]
        public ISysParameterService SysParameterService { get; set; }
        [Inject]
        public ISelfService SelfService { get; set; }
        [Inject]
        public IConfigPictureDownloadRepository ConfigPictureDownloadRepository { get; set; }
 


        /// <summary>
        /// Unix seconds of the last sync run that passed the throttle on a single-merchant server;
        /// 0 means never, which makes the first difference larger than any window.
        /// </summary>
        public static long LastExcuteTime = 0;
        /// <summary>
        /// Same as LastExcuteTime but keyed by "merchantId#branchId", so each branch on a
        /// multi-merchant server is throttled on its own.
        /// </summary>
        public static ConcurrentDictionary<string, long> BranchLastExcuteTimes = new ConcurrentDictionary<string, long>();
        /// <summary>
        /// Throttle window in seconds, 600 here; it only applies while the organization setting's
        /// ConfigType is 0.
        /// </summary>
        public static long LOW_FREQ_WINDOW = 10 * 60; //s

        /// <summary>
        /// Applies cloud configuration locally, one ConfigTypeEnum value at a time. A type is
        /// synced when it has no log row yet, or when its log row shows a newer cloud time or no
        /// completed local apply. A failure in one type is logged and the loop moves on to the next
        /// type, and any other failure is caught and logged by the outer handler, so this method
        /// does not throw to its caller.
        /// </summary>
        public void SyncCloudData()
        {
            try
            {
                // On a multi-merchant server each branch run reads its own setting row and keeps
                // its own throttle time.
                var multiMerchant = StaticConfig.Settings.SupportMultiMerchant;
                // The key mixes merchant and branch so that two merchants with the same branch id
                // do not share a throttle entry.
                var branchKey = RequestContext.MerchantId + "#" + RequestContext.BranchId;
                var orgSetting = multiMerchant ? OrganizationSettingRepository.GetById(RequestContext.BranchId, RequestContext.MerchantId) : OrganizationSettingRepository.GetDefaultOrgSetting();
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                // GetOrAdd stores 0 for a new branch, so its first difference equals now and
                // always passes. Example: last run at 1000, now 1300, difference 300 is under 600,
                // so the run stops here when ConfigType is 0.
                long diff = now - (multiMerchant ? BranchLastExcuteTimes.GetOrAdd(branchKey, 0) : LastExcuteTime);
                // Only ConfigType 0 is throttled; any other value syncs on every call.
                if(orgSetting.ConfigType == 0 && diff < LOW_FREQ_WINDOW) {
                    return;
                }
                // The throttle timestamp is moved only after the check passes, so callers inside
                // the window return without touching it; it is static, so all instances of this
                // facade share one window (on a multi-merchant server, one per branch).
                if (multiMerchant) BranchLastExcuteTimes[branchKey] = now; else LastExcuteTime = now;
                // Local log rows, one per config type, holding the last cloud time seen and the
                // local time the data was last applied.
                var localConfigLastUpdateTimes = ConfigSyncLogRepository.ListAll();
                // Duplicate rows for a type collapse to the first one listed, so later duplicates
                // are ignored by the checks below.
                var localConfigLastUpdateTimesMap = localConfigLastUpdateTimes.GroupBy(
                    x => x.ConfigType).
                    ToDictionary(
                        g => g.Key,
                        g => g.First()
                    );

                // The full log list, not the map, is sent, so duplicate rows also reach the
                // request.
                var cloudData = getCloudConfigData(localConfigLastUpdateTimes);
                // getCloudConfigData returns the response's Data, which is null when the cloud
                // sends no body; nothing is changed locally in that case.
                if(cloudData == null)
                {
                    return;
                }
                // The cloud decides the branch's config type, and the change is saved before any
                // data is applied, so it is stored even if the run stops at the next check.
                if (orgSetting.ConfigType != cloudData.BranchConfigType)
                {
                    orgSetting.ConfigType = cloudData.BranchConfigType;
                    OrganizationSettingRepository.UpdateById(orgSetting, orgSetting.BranId, orgSetting.MerId);
                }
                // With ConfigType 0 the cloud flag has just been read and saved, and no
                // configuration data is applied.
                if(orgSetting.ConfigType == 0)
                {
                    return;
                }


                var cloudConfigDataLastUpdateTimes = cloudData.ConfigLastUpdateTimeMap;
                // Every enum value is visited, including ones the cloud did not report; those get
                // a cloud time of 0.
                foreach (ConfigTypeEnum configType in Enum.GetValues(typeof(ConfigTypeEnum)))
                {
                    var cloutUpdateTime = cloudConfigDataLastUpdateTimes.ContainsKey(configType) ? cloudConfigDataLastUpdateTimes[configType] : 0;
                    // First sight of a type: its log row is added with the cloud time before the
                    // data is applied, and its local time is written only after DoSyncCloudData
                    // returns, so a failed apply leaves no local time from this run.
                    if (!localConfigLastUpdateTimesMap.ContainsKey(configType))
                    {
                        try
                        {
                            var log = new ConfigSyncLog();
                            log.ConfigType = configType;
                            log.LastUpdatedAt = cloutUpdateTime;
                            ConfigSyncLogRepository.Add(log);
                            DoSyncCloudData(configType, cloudData);// 执行某个类型的配置同步操作
                            ConfigSyncLogRepository.UpdateLocalUpdateAtByConfigType((int)configType, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                        }
                        catch (Exception ex)
                        {
                            LogHelper.Error(ex, "云端配置同步异常:" + configType.ToString());
                        }

                        // A new type is applied once and skips the staleness check below in the
                        // same run.
                        continue;
                    }
                    // Re-applies when the cloud time is newer, when the type was never applied
                    // locally, or when the stored cloud time is past the local apply time.
                    // Example: stored 500, cloud 500, local 0 gives a re-apply through the middle
                    // test.
                    if (localConfigLastUpdateTimesMap[configType].LastUpdatedAt < cloutUpdateTime
                        || localConfigLastUpdateTimesMap[configType].LocalUpdatedAt == 0
                        || localConfigLastUpdateTimesMap[configType].LastUpdatedAt > localConfigLastUpdateTimesMap[configType].LocalUpdatedAt
                        )
                    {
                        // 更新
                        try
                        {
                            // The named lock covers the log update, the apply and the local time
                            // write for one type; finally releases it even when the apply throws.
                            SimpleSyncLocker.Lock("Config_In_Updating");
                            // The cloud time is recorded before the apply, and the local time
                            // after it, so a failed apply keeps the old local time next to the new
                            // cloud time.
                            ConfigSyncLogRepository.UpdateByConfigType((int)configType, cloutUpdateTime);
                            DoSyncCloudData(configType, cloudData);// 执行某个类型的配置同步操作
                            // Local apply time is written in Unix milliseconds.
                            ConfigSyncLogRepository.UpdateLocalUpdateAtByConfigType((int)configType, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                        }
                        catch (Exception ex)
                        {
                            LogHelper.Error(ex, "云端配置同步异常:" + configType.ToString());
                        }
                        finally
                        {
                            SimpleSyncLocker.Release("Config_In_Updating");

                        }
                    }
                }
             


            }
            catch (Exception ex)
            {
                // Catches errors from the setting read, the request and the log reads, including
                // the exception getCloudConfigData throws for code "400".
                LogHelper.Error(ex, "云端配置同步异常，失败原因: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes one config type's part of the cloud data into its repositories. Each list is
        /// checked for null before replaceAll; ACCESS_MENU and PAY_METHODS also skip empty lists,
        /// while the other types pass an empty list on to replaceAll. OTHER covers several
        /// repositories and calls into the self service and profile service.
        /// </summary>
        public void DoSyncCloudData(ConfigTypeEnum configType, CloudConfigDTO cloudConfigData)
        {
            switch(configType)
            {
                case ConfigTypeEnum.ACCESS_MENU:
                    var accessMenus = cloudConfigData.AccessMenus;
                    // An empty access menu list leaves local menus untouched.
                    if(accessMenus != null && accessMenus.Count() > 0)
                    {
                        AccessMenuRepository.replaceAll(accessMenus);
                    }
                    break;
                case ConfigTypeEnum.DISCOUNT_SCHEMA:
                    var discountSchemas = cloudConfigData.DiscountSchemas;
                    // Unlike access menus, an empty discount schema list is still passed to
                    // replaceAll.
                    if (discountSchemas != null )
                    {
                        DiscountSchemaRepository.replaceAll(discountSchemas);
                    }
                    break;
                case ConfigTypeEnum.PAY_METHODS:
                    var paymentMethods = cloudConfigData.PaymentMethods;
                    if (paymentMethods  != null && paymentMethods.Count() > 0)
                    {
                        PaymentMethodRepository.replaceAll(paymentMethods);
                    }
                    break;
                case ConfigTypeEnum.PICTURES:
                    var pictureMetas = cloudConfigData.PictureMetas;
      
               
                    // Besides storing the metas, each one queues a download row keyed by its
                    // MetaId; DownloadConfigPicture later fetches the file and writes the local
                    // path back into the meta.
                    if (pictureMetas != null )
                    {
                        PictureMetaRepository.replaceAll(pictureMetas);
                        // Rows are added on every apply, so one picture can gain several rows;
                        // DownloadConfigPicture keeps only the newest by CreatedAt and retires the
                        // rest.
                        var downloadlist = pictureMetas.Select(p => new ConfigPictureDownload
                        {
                            RelatedPictureId = p.MetaId,
                            CloudAddr = p.PictureCloudAddr,
                            DownloadStatus = CloudFileDownloadStatus.Init,
                            PictureType = ImageBuzType.PromotionPicture,
                            CreatedAt = DateTime.Now,
                            UpdatedAt = DateTime.Now
                        
                        }).ToList();
                        ConfigPictureDownloadRepository.BatchAdd(downloadlist);
                    }

                    break;
                case ConfigTypeEnum.SHOP_LAYOUT:
                    var tablePages = cloudConfigData.TablePages;
                    if(tablePages != null)
                    {
                        TablePageRepository.replaceAll(tablePages);
                    }
                    break;
                // Table sets are a separate config type from table pages, so each can be synced on
                // its own.
                case ConfigTypeEnum.SHOP_LAYOUT_PART:
                    var tableSets = cloudConfigData.TableSets;
                    if (tableSets != null)
                    {
                        TableSetRepository.replaceAll(tableSets);
                    }
                    break;
                case ConfigTypeEnum.USER_GROUP:
                    var userGroups = cloudConfigData.UserGroups;
                    if (userGroups != null)
                    {
                        UserGroupRepository.replaceAll(userGroups);
                    }
                    break;
                // OTHER gathers charge scopes, special days, the self setting, system parameters,
                // the profile and default menu deals into one apply.
                case ConfigTypeEnum.OTHER:
                    var chargeScopes = cloudConfigData.ChargeScopes;
                    if (chargeScopes != null)
                    {
                        ChargeScopeRepository.replaceAll(chargeScopes);
                    }
                    var specialDatas = cloudConfigData.SpecialDays;
                    if (specialDatas != null)
                    {
                        SpecialDayRepository.replaceAll(specialDatas);
                    }

                    var self = cloudConfigData.SelfSetting;
                    // A single self setting is stored as a one-item list, and the self service is
                    // told about it through SelfServiceChangeMonitor.
                    if(self != null)
                    {
                        SelfRepository.replaceAll(new List<SelfSetting> { self });
                        SelfServiceChangeMonitor(self);
                    }
                    else
                    {
                        // Without a cloud self setting the repository gets an empty list, and the
                        // service is sent a new setting with the begin message off and empty text.
                        SelfRepository.replaceAll(new List<SelfSetting> { });
                        self = new SelfSetting();
                        self.EnableBeginMessage = false;
                        self.BeginMessage = "";
                        SelfServiceChangeMonitor(self);
                    }



                    var sysParams = cloudConfigData.SysParameters;
                    // Parameters are only handled when the cloud sent at least one; otherwise
                    // local parameters, including face recognition ones, stay as they are.
                    if (sysParams != null && sysParams.Count() > 0)
                    {
                        // Only ServiceCallType and CallerIconPath parameters with a non-null,
                        // non-empty value are queued for download. Example: a CallerIconPath with
                        // value "" is dropped here but still reaches UpdateParams below.
                        var validList = sysParams.Where(sysParameterDTO =>
                        {
                            if (sysParameterDTO.ParamType == SysParamTypeEnum.ServiceCallType ||
                                                     sysParameterDTO.ParamType == SysParamTypeEnum.CallerIconPath)
                            {
                                if (sysParameterDTO.ParamValue != null)
                                {
                                    return sysParameterDTO.ParamValue != "";
                                }

                            }
                            return false;
                        }).ToList();
                        if (validList != null && validList.Count()>0)
                        {
                            // These rows use ParamCode as the related id and LED_ADD as the type,
                            // which later makes DownloadConfigPicture write the local path back
                            // into the parameter's value.
                            var downloadlist = validList.Select(p => new ConfigPictureDownload
                            {
                                RelatedPictureId = p.ParamCode,
                                CloudAddr = p.ParamValue,
                                DownloadStatus = CloudFileDownloadStatus.Init,
                                PictureType = ImageBuzType.LED_ADD,
                                CreatedAt = DateTime.Now,
                                UpdatedAt = DateTime.Now

                            }).ToList();
                            ConfigPictureDownloadRepository.BatchAdd(downloadlist);
                        }

                        // Local face recognition parameters are removed one by one before the
                        // update.
                        var sysParameters = SysParameterRepository.ListByParamType(SysParamTypeEnum.FaceRecognition);

                        foreach (var item in sysParameters)
                        {
                            SysParameterRepository.RemoveById(item.ParamCode);


                        }

                        // The whole cloud list is passed to UpdateParams, not just the queued
                        // subset.
                        SysParameterService.UpdateParams(sysParams);

                    }

                    var profileSetting = cloudConfigData.Profile;
                    if(profileSetting != null && ProfileRepository.ListAll().Any())
                        {
                        // 云端无法知道本地有哪些字段被微调过，直接更新
                        var profile = ProfileRepository.ListAll().FirstOrDefault();
                        // Every non-null DTO property with a matching name overwrites the profile;
                        // the time fields are then set separately from their strings. The cloud
                        // profile is only applied when a local profile row already exists.
                        UpdateProfileFromDTO(profile, profileSetting);

                        // 特殊处理时间
                        var shopBeginDate = tranfserToDateTime(profileSetting.BeginTimeStr);
                        // A missing or unparseable begin time falls back to today at midnight.
                        if (shopBeginDate != null)
                            profile.BeginTime = (DateTime)shopBeginDate;
                        else
                            profile.BeginTime = DateTime.Today;

                        var shopEndDate = tranfserToDateTime(profileSetting.EndTimeStr);
                        // A missing or unparseable end time falls back to the last millisecond of
                        // today, 23:59:59.999.
                        if (shopEndDate != null)
                            profile.EndTime = (DateTime)shopEndDate;
                        else
                            profile.EndTime = DateTime.Today.AddDays(1).AddMilliseconds(-1);

                        // Happy hour and surcharge times keep their current value when the cloud
                        // string is empty or unparseable, unlike the begin and end times, which
                        // fall back to defaults.
                        var HappyHourStartTime = tranfserToDateTime(profileSetting.HappyHourStartTime);
                        if (HappyHourStartTime != null)
                            profile.HappyHourStartTime = (DateTime)HappyHourStartTime;

                        var HappyHourStartTime1 = tranfserToDateTime(profileSetting.HappyHourStartTime1);
                        if (HappyHourStartTime1 != null)
                            profile.HappyHourStartTime1 = (DateTime)HappyHourStartTime1;

                        var HappyHourStartTime2 = tranfserToDateTime(profileSetting.HappyHourStartTime2);
                        if (HappyHourStartTime2 != null)
                            profile.HappyHourStartTime2 = (DateTime)HappyHourStartTime2;

                        var HappyHourStartTime3 = tranfserToDateTime(profileSetting.HappyHourStartTime3);
                        if (HappyHourStartTime3 != null)
                            profile.HappyHourStartTime3 = (DateTime)HappyHourStartTime3;

                        var HappyHourStartTime4 = tranfserToDateTime(profileSetting.HappyHourStartTime4);
                        if (HappyHourStartTime4 != null)
                            profile.HappyHourStartTime4 = (DateTime)HappyHourStartTime4;

                        var HappyHourStartTime5 = tranfserToDateTime(profileSetting.HappyHourStartTime5);
                        if (HappyHourStartTime5 != null)
                            profile.HappyHourStartTime5 = (DateTime)HappyHourStartTime5;

                        var HappyHourStartTime6 = tranfserToDateTime(profileSetting.HappyHourStartTime6);
                        if (HappyHourStartTime6 != null)
                            profile.HappyHourStartTime6 = (DateTime)HappyHourStartTime6;

                        var HappyHourEndTime = tranfserToDateTime(profileSetting.HappyHourEndTime);
                        if (HappyHourEndTime != null)
                            profile.HappyHourEndTime = (DateTime)HappyHourEndTime;

                        var HappyHourEndTime1 = tranfserToDateTime(profileSetting.HappyHourEndTime1);
                        if (HappyHourEndTime1 != null)
                            profile.HappyHourEndTime1 = (DateTime)HappyHourEndTime1;

                        var HappyHourEndTime2 = tranfserToDateTime(profileSetting.HappyHourEndTime2);
                        if (HappyHourEndTime2 != null)
                            profile.HappyHourEndTime2 = (DateTime)HappyHourEndTime2;

                        var HappyHourEndTime3 = tranfserToDateTime(profileSetting.HappyHourEndTime3);
                        if (HappyHourEndTime3 != null)
                            profile.HappyHourEndTime3 = (DateTime)HappyHourEndTime3;

                        var HappyHourEndTime4 = tranfserToDateTime(profileSetting.HappyHourEndTime4);
                        if (HappyHourEndTime4 != null)
                            profile.HappyHourEndTime4 = (DateTime)HappyHourEndTime4;

                        var HappyHourEndTime5 = tranfserToDateTime(profileSetting.HappyHourEndTime5);
                        if (HappyHourEndTime5 != null)
                            profile.HappyHourEndTime5 = (DateTime)HappyHourEndTime5;

                        var HappyHourEndTime6 = tranfserToDateTime(profileSetting.HappyHourEndTime6);
                        if (HappyHourEndTime6 != null)
                            profile.HappyHourEndTime6 = (DateTime)HappyHourEndTime6;

                        var SurchargeStartTime = tranfserToDateTime(profileSetting.SurchargeStartTime);
                        if (SurchargeStartTime != null)
                            profile.SurchargeStartTime = (DateTime)SurchargeStartTime;

                     
                        var SurchargeEndTime = tranfserToDateTime(profileSetting.SurchargeEndTime);
                        if (SurchargeEndTime != null)
                            profile.SurchargeEndTime = (DateTime)SurchargeEndTime;


                        // The profile is saved through the service keyed by BuzId, after every
                        // field and time has been set.
                        ProfileService.UpdateById(
                            profile,
                            profile.BuzId.ToString()
                            );
                    }

                    var defaultMenuDeals = cloudConfigData.DefaultMenuDeals;

                    // Default menu deals are handled last within OTHER, so an exception in any
                    // earlier step means they are not applied in this call.
                    if (defaultMenuDeals != null)
                    {
                        DefaultMenuDealRepository.replaceAll(defaultMenuDeals);
                    }
                    break;
                default:
                    // Any other enum value applies nothing, yet SyncCloudData still writes its log
                    // times.
                    return;
            }

        }


        /// <summary>
        /// Copies every readable public property of the DTO that is not null onto the same-named
        /// writable property of the profile. Since nulls are skipped, the cloud cannot clear a
        /// profile field this way. A value whose type cannot be assigned is passed through
        /// Convert.ChangeType, and a failed conversion leaves that field unchanged.
        /// </summary>
        private void UpdateProfileFromDTO(Profile profile, LocalProfileDTO dto)
        {
            // With a null profile or DTO nothing is changed.
            if (profile == null || dto == null) return;

            // 获取类型信息
            var profileType = typeof(LocalProfileDTO);
            // The profile's properties are put into a dictionary by name so that each DTO property
            // needs only one lookup.
            var localType = typeof(Profile);

            // 获取所有公共实例属性
            var profileProperties = profileType.GetProperties(
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

            // 预获取 Local 类型的属性字典用于快速查找
            var localProperties = localType.GetProperties(
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .ToDictionary(p => p.Name, p => p);

            foreach (var dtoProp in profileProperties)
            {
                // 获取 DTO 属性值
                var value = dtoProp.GetValue(dto);
                // A null DTO value means the profile keeps its current value.
                if (value == null) continue;

                // 在目标类型中查找同名属性
                if (localProperties.TryGetValue(dtoProp.Name, out var localProp))
                {
                    // 检查属性是否可写
                    if (localProp.CanWrite)
                    {
                        // 直接类型匹配
                        if (localProp.PropertyType.IsAssignableFrom(dtoProp.PropertyType))
                        {
                            // Assignable covers equal types and, for example, a DTO subtype going
                            // into a base-type property.
                            localProp.SetValue(profile, value);
                        }
                        // 尝试类型转换（适用场景：DTO属性为string而目标为enum等）
                        else
                        {
                            try
                            {
                                // Convert.ChangeType handles conversions between IConvertible
                                // types, such as a string holding a number going into an int
                                // property.
                                var convertedValue = Convert.ChangeType(value, localProp.PropertyType);
                                localProp.SetValue(profile, convertedValue);
                            }
                            catch
                            {
                                // 类型转换失败时跳过该属性
                            }
                        }
                    }
                }
            }

           
        }

        /// <summary>
        /// Turns a time string from the cloud into a DateTime and tries three formats in order.
        /// Example: "08:30" parses as a TimeSpan and gives today at 08:30; "2024-01-05 08:30:00"
        /// fails as a TimeSpan and matches the exact pattern.
        /// </summary>
        private DateTime? tranfserToDateTime(string time)
        {
            // Null and empty strings mean no time, and callers then keep or default the field.
            if (time == null || time == "")
                return null;
            var today = DateTime.Today;
            // 解析时间字符串
            TimeSpan timePart;
            // A bare time of day is attached to today's date, so stored times move to the date of
            // each sync.
            if (TimeSpan.TryParse(time, out timePart))
            {
                // 结合当前日期与解析出的时间部分
                return today.Add(timePart); // 保留今天的年月日，替换时分秒
            }

            DateTime dt;
            // The exact pattern is tried with the invariant culture, so it does not depend on the
            // machine's date settings.
            if (DateTime.TryParseExact(time, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
            {
                return dt;
            }
            // The last attempt uses the current culture's rules, so what it accepts depends on the
            // machine.
            if (DateTime.TryParse(time, out dt))
            {
                return dt; // 直接返回完整日期时间
            }

           
            // Callers treat null the same as an empty string.
            return null; // 解析失败时返回 null
        }


        /// <summary>
        /// Posts the local per-type times to the cloud config endpoint for the current merchant and
        /// branch, and returns the response data. Only code "400" raises an exception; other codes
        /// return Data as sent, which may be null.
        /// </summary>
        public CloudConfigDTO getCloudConfigData(IEnumerable<ConfigSyncLog> ConfigDataLastUpdateTimes)
        {
            // The URL is built from the configured service base and the request context's merchant
            // and branch ids.
            string XUrl = string.Format(
                $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/config/{RequestContext.MerchantId}/{RequestContext.BranchId}",
                Array.Empty<object>()
                );
            // A type whose data was never applied, or whose stored cloud time is past its local
            // apply time, is reported as 0. Example: local 0 sends 0; cloud 500 and local 400
            // sends 0; cloud 300 and local 400 sends 300.
            var configDataLastUpdateTimeDTOs = ConfigDataLastUpdateTimes
               .Where(log => log != null) // 过滤 null 值
               .Select(log => new ConfigDataLastUpdateTimeDTO
               {
                   ConfigType = (int)log.ConfigType,
                   LastUpdatedAt = (log.LocalUpdatedAt == 0L || log.LastUpdatedAt > log.LocalUpdatedAt) ? 0 : log.LastUpdatedAt
               })
               .ToList();
            CloudConfigSyncReq req = new CloudConfigSyncReq();
            req.ConfigDataLastUpdateTimes = configDataLastUpdateTimeDTOs;
            var httpHelper = new HttpHelper<CloudConfigDTO>();
            var resp = httpHelper.HTTPJsonPost(
                XUrl,
                req
            );
            // The response message becomes the exception text, which SyncCloudData catches and
            // logs.
            if (resp.Code == "400")
            {
                throw new Exception(resp.Message);
            }
            return resp.Data;
        }

        /// <summary>
        /// Downloads each meta's cloud picture straight away and sets PicturePath on the in-memory
        /// objects; metas with a null or empty address are skipped, and nothing is saved to a
        /// repository here.
        /// </summary>
        private void DownloadPicture(IEnumerable<PictureMeta> pictureMetas)
        {
            foreach (var pictureMeta in pictureMetas)
            {
                // 检查云端图片地址是否为空
                if (pictureMeta.PictureCloudAddr != null && pictureMeta.PictureCloudAddr.Length > 0)
                {
                    var savePath = FileUtils.DownLoadNetImage(pictureMeta.PictureCloudAddr,ImageBuzType.PromotionPicture, QuokkaStaticConfig.Settings.Environment, QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);

                    // 更新 PictureMeta 实体的图片路径属性
                    pictureMeta.PicturePath = savePath;
                }
            }
        }


        /// <summary>
        /// Fetches one image for the given business type using the static merchant and branch ids
        /// and returns the saved path.
        /// </summary>
        private string DownloadPictureToLocal(string cloudPath, ImageBuzType type)
        {
            return FileUtils.DownLoadNetImage(
                cloudPath,
                type, QuokkaStaticConfig.Settings.Environment,
                QuokkaStaticConfig.MerchantId,
                QuokkaStaticConfig.BranchId);
        }

        /// <summary>
        /// Sends the local configuration to the cloud in one request. Some lists are mapped to
        /// Local DTO types and others are sent as entities. Only the first self setting and the
        /// first profile are included, and only when one exists.
        /// </summary>
        public void PushLocalConfigToCloud()
        {
            var configDTO = new LocalConfigDTO();

            configDTO.AccessMenus = AccessMenuRepository.ListAll().MapperList<LocalAccessMenuDTO>(); ;
            configDTO.ChargeScopes = ChargeScopeRepository.ListAll().MapperList<LocalChargeScopeDTO>();
            configDTO.DiscountSchemas = DiscountSchemaRepository.ListAll().MapperList<LocalDiscountSchemaDTO>();
             configDTO.PaymentMethods = PaymentMethodRepository.ListAll();
            configDTO.PictureMetas = PictureMetaRepository.ListAll().MapperList<LocalPictureMetaDTO>();
            configDTO.SpecialDays = SpecialDayRepository.ListAll();
            configDTO.TablePages = TablePageRepository.ListAll();
            configDTO.TableSets = TableSetRepository.ListAll().MapperList<LocalTableSetDTO>();
            configDTO.UserGroups = UserGroupRepository.ListAll();
            configDTO.SysParameters = SysParameterRepository.ListAll(); ;
            configDTO.DefaultMenuDeals = DefaultMenuDealRepository.ListAll().MapperList<LocalDefaultMenuDealDTO>();

            var selfSettings = SelfRepository.ListAll();
            if (selfSettings.Any())
            {
                configDTO.SelfSetting = selfSettings.FirstOrDefault();
            }

            var sysSettings = ProfileRepository.ListAll();
            if (sysSettings.Any())
            {
                var sysSetting = sysSettings.FirstOrDefault();
                var profileDTO = sysSetting.Mapper<LocalProfileDTO>();
                // Begin and end times are sent as "HH:mm", which tranfserToDateTime reads back as
                // a time of day. Example: 22:00 returns as today at 22:00.
                profileDTO.BeginTimeStr = sysSetting.BeginTime.ToString("HH:mm");
                profileDTO.EndTimeStr = sysSetting.EndTime.ToString("HH:mm");
                configDTO.Profile = profileDTO;
            }

            // Same base URL as the pull, with the push path added.
            string XUrl = string.Format(
                $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/config/{RequestContext.MerchantId}/{RequestContext.BranchId}/syncLocalConfig",
                Array.Empty<object>()
                );
            var httpHelper = new HttpHelper<string>();

            var resp = httpHelper.HTTPJsonPost(
                XUrl,
                configDTO
            );
            // A "400" reply is logged and then thrown, so the caller sees the failure; other codes
            // return silently.
            if (resp.Code == "400")
            {
               LogHelper.Error("向云端同步本地配置失败");
                throw new Exception(resp.Message);
            }
        }

        /// <summary>
        /// Maps the self setting to a cloud request stamped with the current merchant and branch
        /// ids, and passes it to the self service.
        /// </summary>
        public void SelfServiceChangeMonitor(SelfSetting self)
        {
            // On a single-merchant server the request context is set from the static merchant and
            // branch ids before the ids are copied into the request; on a multi-merchant one it
            // stays that of the branch whose config is applied.
            if (!StaticConfig.Settings.SupportMultiMerchant)
            {
                // This changes the shared request context for the rest of the call, not just for
                // this method.
                RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            }
            var MerchantId = RequestContext.MerchantId;
            var BranchId = RequestContext.BranchId;
            var selfReq = self.Mapper<SelfSettingCloudReq>();
            selfReq.MerchantId = MerchantId;
            selfReq.BranchId = BranchId;

            SelfService.SelfServiceChangeMonitor(selfReq);
        }
    
        /// <summary>
        /// Handles the download rows queued by DoSyncCloudData, one related picture or parameter at
        /// a time. Older rows for the same id are retired and only the newest is fetched. A failure
        /// updates that row's retry count and status and moves on to the next id.
        /// </summary>
        public void DownloadConfigPicture()
        {
            // Which rows count as not downloaded is decided by the repository; with none, nothing
            // is done.
            var selectToDownload = ConfigPictureDownloadRepository.listNotDownloadItems();
            if(selectToDownload.Count() == 0)
            {
                return;
            }
            // Grouping by the related id with newest CreatedAt first. Example: rows created at
            // 9:00, 10:00 and 11:00 for one picture leave 11:00 as newest and the other two to be
            // retired.
            var groupedData = selectToDownload.GroupBy(p => p.RelatedPictureId)
                      .ToDictionary(
                          g => g.Key,
                          g => g.AsEnumerable()
                                .OrderByDescending(p => p.CreatedAt)
                      );
            foreach (var entry in groupedData)
            {
                string Pid = entry.Key;
                var downloadRecords = entry.Value;
                if (downloadRecords == null || downloadRecords.Count() == 0) continue;
                var newestDownload = downloadRecords.FirstOrDefault(); // 最新
                var restDownloadItems = downloadRecords.Skip(1); // 剩余的

             
                foreach (var cloudItemToClean in restDownloadItems)
                {
                    // Superseded rows are saved with no local address and status NOT_AVAILABLE,
                    // and this happens even when the newest row is later skipped by the retry
                    // checks.
                    cloudItemToClean.LocalAddr = "";
                    cloudItemToClean.DownloadStatus = CloudFileDownloadStatus.NOT_AVAILABLE;
                    cloudItemToClean.UpdatedAt = DateUtils.NowTime;
                    cloudItemToClean.DownloadAt = DateUtils.NowTime;//更新时间
                    ConfigPictureDownloadRepository.UpdateById(cloudItemToClean, cloudItemToClean.PId.ToString());
                }

                try
                {
                    // 窗口期重试判断
                    if (newestDownload == null || newestDownload.RetryTimes > 10 && newestDownload.UpdatedAt > DateUtils.NowTime.AddHours(-6))
                    {
                        
                        continue;
                    }
                    // Past 100 retries the row is never tried again.
                    if (newestDownload.RetryTimes > 100)
                    {
                        // 重试次数超过上限
                        continue;
                    }
                    PictureMeta? pictureMeta = null;

                    // Only promotion pictures have a meta to look up; LED_ADD rows keep
                    // pictureMeta null.
                    if (newestDownload.PictureType == ImageBuzType.PromotionPicture)
                    {
                        pictureMeta = PictureMetaRepository.GetById(newestDownload.RelatedPictureId);
                    }
                    string savePath = "";
                    // Only a promotion meta of type KioskVideo goes through the video download;
                    // every other row, LED_ADD included, goes through the image download.
                    if (pictureMeta != null && pictureMeta.MetaType == PictureMetaType.KioskVideo)
                    {
                       savePath = FileUtils.DownLoadNetVideo(newestDownload.CloudAddr, newestDownload.PictureType, QuokkaStaticConfig.Settings.Environment, QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);

                    }
                    else
                    {
                           savePath = FileUtils.DownLoadNetImageNew(newestDownload.CloudAddr, newestDownload.PictureType, QuokkaStaticConfig.Settings.Environment, QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);

                    }
                    
                    // 下载完成，授权状态改变
                    newestDownload.LocalAddr = savePath;
                    newestDownload.DownloadStatus = CloudFileDownloadStatus.NOT_AVAILABLE;
                    newestDownload.UpdatedAt = DateUtils.NowTime;
                    newestDownload.DownloadAt = DateUtils.NowTime;//更新时间
                    // The row is saved before the meta or parameter, so if the write-back below
                    // throws, the catch updates this same row again.
                    ConfigPictureDownloadRepository.UpdateById(newestDownload, newestDownload.PId.ToString());

                    if(newestDownload.PictureType == ImageBuzType.PromotionPicture)
                    {
                        if (pictureMeta != null)
                        {
                            // Both path fields of the meta get the same local path.
                            pictureMeta.PicturePath = savePath;
                            pictureMeta.PictureUrl = savePath; // 兼容
                            PictureMetaRepository.UpdateById(pictureMeta, pictureMeta.MetaId);
                        }
                        

                     
                    } else if (newestDownload.PictureType == ImageBuzType.LED_ADD)
                    {
                   
                        // For LED_ADD rows the parameter's value is replaced by the local path,
                        // and its extra value is cleared.
                        var sysParam = SysParameterService.GetById(newestDownload.RelatedPictureId);
                        sysParam.ParamValue = savePath;
                        sysParam.ParamValueEx = "";
                        SysParameterService.UpdateById(sysParam, sysParam.ParamCode);
                    }
               

                    LogHelper.Info("dowonload pic complete, RelatedPictureId :" + newestDownload.RelatedPictureId);
                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex, $"download img error: RelatedPictureId {newestDownload.RelatedPictureId}");
                    // On failure the retry count goes up by one; once it is past 100 the row is
                    // marked NOT_AVAILABLE instead of Failed.
                    if (newestDownload.RetryTimes > 100)
                    {
                        newestDownload.DownloadStatus = CloudFileDownloadStatus.NOT_AVAILABLE;

                    }
                    else
                    {
                        newestDownload.DownloadStatus = CloudFileDownloadStatus.Failed;
                    }
                    newestDownload.UpdatedAt = DateUtils.NowTime;
                    newestDownload.RetryTimes += 1;
                    ConfigPictureDownloadRepository.UpdateById(newestDownload, newestDownload.PId.ToString());
                }
            }

        }
        

    }
}
