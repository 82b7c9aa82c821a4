/*
 * Manages system parameters, which are keyed by ParamCode and grouped by SysParamTypeEnum, on top
 * of the base service and its repository. The list of supported languages is built in code, not
 * read from storage. ListByParamType and ListByParamTypes return that list for the Languages type,
 * and RefreshLangSettings joins it with the stored MULTI_LANG_INDEX1..4 rows to rebuild the shared
 * QuokkaStaticConfig.LanguageCondSettings. Both UpdateParams overloads write inside a UnitOfWork
 * and then rebuild those language settings when the changed types call for it. CheckInitialData
 * seeds defaults for codes not yet stored, and MemberBackImageParameters picks a CRM image row by
 * the current request's language index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Newtonsoft.Json;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;
using DataModel = Ralvario.Quokka.DataModel;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    /// <summary>
    /// Inherits the generic CRUD and caching behaviour of BaseService for SysParameter, and reaches
    /// storage through ISysParameterRepository via GetRepository().
    /// </summary>
    public class SysParameterService : BaseService<SysParameter, ISysParameterRepository>, ISysParameterService
    {
        /// <summary>
        /// Builds a new list on every call, so callers may change the result without affecting
        /// later calls. ParamCode is the code that a MULTI_LANG_INDEXn row's ParamValue must equal.
        /// ParamValue is the display name. ParamValueEx is the semicolon-separated set of culture
        /// codes that DealLangCond passes to AddLangConds. None of these eight entries is stored in
        /// the repository.
        /// </summary>
        public IList<SysParameter> ListSupportLanguageParameters()
        {
            IList<SysParameter> sysParameters = new List<SysParameter>();
            // The codes are compared with == in DealLangCond, which is case-sensitive. A stored
            // ParamValue of "EN" therefore matches no entry here.
            sysParameters.Add(new SysParameter()
            {
                ParamCode = "en",
                ParamValue = "English",
                ParamValueEx = "en;en-us;en-gb;en-au;en-ca;en-nz;en-ie",
                ParamType = SysParamTypeEnum.Languages,
                OrderIndex = 0
            });
            sysParameters.Add(new SysParameter()
            {
                ParamCode = "zh",
                ParamValue = "中文",
                ParamValueEx = "zh;zh-cn;zh-tw;zh-sg",
                ParamType = SysParamTypeEnum.Languages,
                OrderIndex = 1
            });
            sysParameters.Add(new SysParameter()
            {
                ParamCode = "zh-hk",
                ParamValue = "繁体中文",
                ParamValueEx = "zh-hk",
                ParamType = SysParamTypeEnum.Languages,
                OrderIndex = 2
            });
            sysParameters.Add(new SysParameter()
            {
                ParamCode = "ja",
                ParamValue = "日本語",
                ParamValueEx = "ja;ja-JP",
                ParamType = SysParamTypeEnum.Languages,
                OrderIndex = 3
            });
            sysParameters.Add(new SysParameter()
            {
                ParamCode = "kr",
                ParamValue = "한국어",
                ParamValueEx = "kr",
                ParamType = SysParamTypeEnum.Languages,
                OrderIndex = 4
            });
            sysParameters.Add(new SysParameter()
            {
                ParamCode = "fr",
                ParamValue = "Français",
                ParamValueEx = "fr;fr-be;fr-fr-ca;fr-ch;fr-lu",
                ParamType = SysParamTypeEnum.Languages,
                OrderIndex = 5
            });
            sysParameters.Add(new SysParameter()
            {
                ParamCode = "it",
                ParamValue = "Italiano",
                ParamValueEx = "it;it-IT;it-CH",
                ParamType = SysParamTypeEnum.Languages,
                OrderIndex = 6
            });
            sysParameters.Add(new SysParameter()
            {
                ParamCode = "es",
                ParamValue = "Español",
                ParamValueEx = "es",
                ParamType = SysParamTypeEnum.Languages,
                OrderIndex = 7
            });
            return sysParameters;
        }

        /// <summary>
        /// Returns the first parameter whose type and code both match, or null when none does.
        /// Filtering on both fields matters because the same ParamCode string could appear under
        /// more than one type.
        /// </summary>
        public SysParameter GetFromCache(string paramCode, SysParamTypeEnum paramType)
        {
            return ListAll(true).FirstOrDefault(x => x.ParamType == paramType && x.ParamCode == paramCode);
        }

        /// <summary>
        /// Overrides the base-class hook. Returning true switches on the base class's caching for
        /// this service.
        /// </summary>
        public override bool EnableCache()
        {
            return true;
        }

        /// <summary>
        /// Rebuilds the language settings that are held in static configuration and shared across
        /// the process. With reset false it only fills them when they are absent or empty, so
        /// repeated calls are cheap once the settings are built. With reset true it always
        /// rebuilds, which both UpdateParams overloads rely on after a save.
        /// </summary>
        public void RefreshLangSettings(bool reset) {
            // The checks run left to right and stop early. This keeps the null checks ahead of the
            // Count() call, so Count() is never called on a null collection.
            if (reset || QuokkaStaticConfig.LanguageCondSettings == null || QuokkaStaticConfig.LanguageCondSettings.LanguageConds == null || QuokkaStaticConfig.LanguageCondSettings.LanguageConds.Count() == 0) {
                // Reads every stored parameter through ListAll(true). The MULTI_LANG_INDEXn rows
                // are then found by code alone, whatever their type.
                IEnumerable<SysParameter> list = ListAll(true);
                IList<SysParameter> listSupportLanguages = ListSupportLanguageParameters();
                // When ListAll returns null, the existing static settings are left as they were,
                // even when reset was requested.
                if (list != null) {
                    // The new settings are built in a local object and published only after all
                    // four slots are processed. Code reading QuokkaStaticConfig never sees a
                    // half-filled list from this method.
                    LanguageCondSetting settings = new LanguageCondSetting()
                    {
                        LanguageConds = new List<LanguageCond>()
                    };

                    // Each call fills at most one slot. For example, if the stored
                    // MULTI_LANG_INDEX2 row has ParamValue "zh", slot language2 receives
                    // "zh;zh-cn;zh-tw;zh-sg". A slot whose row is missing, or whose value names no
                    // supported language, is simply left without conditions.
                    DealLangCond(list, listSupportLanguages, settings, "MULTI_LANG_INDEX1", LanguageIndexEnum.language1);
                    DealLangCond(list, listSupportLanguages, settings, "MULTI_LANG_INDEX2", LanguageIndexEnum.language2);
                    DealLangCond(list, listSupportLanguages, settings, "MULTI_LANG_INDEX3", LanguageIndexEnum.language3);
                    DealLangCond(list, listSupportLanguages, settings, "MULTI_LANG_INDEX4", LanguageIndexEnum.language4);
                    // Replaces the whole settings object with one reference assignment rather than
                    // changing the old one in place.
                    QuokkaStaticConfig.LanguageCondSettings = settings;
                }
            }
        }

        /// <summary>
        /// Languages is answered from the in-code list. Every other type is queried from the
        /// repository, so Languages rows are never read from storage here.
        /// </summary>
        public IEnumerable<SysParameter> ListByParamType(SysParamTypeEnum paramType)
        {
            IEnumerable<SysParameter> list = null;
            if (paramType == SysParamTypeEnum.Languages)
            {
                list = ListSupportLanguageParameters();
            }
            else
            {
                list = GetRepository().ListByParamType(paramType);
            }

            return list;
        }

        /// <summary>
        /// Links one language slot to its supported-language entry. It takes the first parameter in
        /// list whose ParamCode equals paramCode, then the first supported language whose ParamCode
        /// equals that row's ParamValue. It adds conditions only when both lookups succeed.
        /// </summary>
        private void DealLangCond(IEnumerable<SysParameter> list, IList<SysParameter> listSupportLanguages, LanguageCondSetting settings, string paramCode, LanguageIndexEnum languageIndex) {
            SysParameter langParam = list.FirstOrDefault(x => x.ParamCode == paramCode);
            if (langParam != null) {
                // The row's ParamValue holds a language code such as "en" or "zh-hk", not a
                // display name.
                SysParameter l = listSupportLanguages.FirstOrDefault(x => x.ParamCode == langParam.ParamValue);
                if (l != null) {
                    settings.AddLangConds(languageIndex, l.ParamValueEx);
                }
            }
        }

        /// <summary>
        /// Saves one batch of parameters that all share the type carried by the DTO envelope. That
        /// type overrides whatever type each item carries. The type also decides the write strategy
        /// and whether the language settings are rebuilt afterwards.
        /// </summary>
        public void UpdateParams(DataModel.Data.SysParameterTypeDTO sysParameterType)
        {
            var repository = GetRepository();
            // All removals and additions share this unit of work. Complete is reached only if
            // every repository call before it runs without throwing.
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                //先根据类型删除原本数据表中对应的值，在插入
                if (sysParameterType.ParamType == SysParamTypeEnum.MultiLanguageCond)
                {
                    foreach(var existSys in GetRepository().ListByParamType(SysParamTypeEnum.MultiLanguageCond))
                    {
                        // Rows are removed by ParamCode, which this service uses as the entity id
                        // throughout.
                        repository.RemoveById(existSys.ParamCode);
                    }

                    foreach (var item in sysParameterType.Parameters)
                    {
                        var entity = EntityUtils.Mapper<SysParameterDTO, SysParameter>(item);
                        // Sets the type from the envelope after mapping, so an item whose own
                        // ParamType differs is still stored under the envelope's type.
                        entity.ParamType = sysParameterType.ParamType;
                        repository.Add(entity);
                    }

                }
                else
                {
                    // For other types, only the codes that are sent get replaced, each by a remove
                    // and then an add. Stored rows of the same type that are not in the batch are
                    // kept.
                    foreach (var item in sysParameterType.Parameters)
                    {
                        repository.RemoveById(item.ParamCode);
                        var entity = EntityUtils.Mapper<SysParameterDTO, SysParameter>(item);
                        entity.ParamType = sysParameterType.ParamType;
                        repository.Add(entity);
                    }
                }

                // Commits first and then calls DataChanged, still inside the using block. The
                // base-class notification therefore comes after the writes and before the language
                // rebuild below.
                unitOfWork.Complete();
                DataChanged();
            }

            // These four types trigger a full language rebuild with reset true. The rebuild reads
            // every stored row again, not only the ones just saved.
            if (sysParameterType.ParamType == SysParamTypeEnum.MultiLanguageCond
                || sysParameterType.ParamType == SysParamTypeEnum.TimingSetting
                || sysParameterType.ParamType == SysParamTypeEnum.TableTrackingSetting
                || sysParameterType.ParamType == SysParamTypeEnum.CustomerSetting
                )
            {
                RefreshLangSettings(true);
            }
        }

        /// <summary>
        /// Upserts parameters one at a time, keyed by ParamCode. Unlike the other overload, each
        /// item keeps the ParamType mapped from its own DTO, and no row is deleted.
        /// </summary>
        public void UpdateParams(IEnumerable<DataModel.Data.SysParameterDTO> sysParameters)
        {
            var repository = GetRepository();
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var item in sysParameters)
                {
                    // An existing row is looked up only to choose between update and add. Its
                    // current values are not merged into the new entity, so every mapped field
                    // comes from the DTO.
                    SysParameter r = repository.GetById(item.ParamCode);
                    SysParameter entity = EntityUtils.Mapper<SysParameterDTO, SysParameter>(item);
                    if (r != null) {
                        // Goes through the base-class UpdateById and Add rather than the
                        // repository directly, so any base-class handling of these calls also
                        // applies here.
                        UpdateById(entity, item.ParamCode);
                    } else {
                        Add(entity);
                    }
                }
                unitOfWork.Complete();
            }

            // Checks for any MultiLanguageCond item after the commit and enumerates sysParameters
            // a second time. A sequence that yields different items each time it is enumerated
            // could make this check disagree with what was saved.
            if (sysParameters.Any(x => x.ParamType == SysParamTypeEnum.MultiLanguageCond))
            {
                RefreshLangSettings(true);
            }
        }

        /// <summary>
        /// Combines the parameters of several types into one sequence. Languages comes from the
        /// in-code list and the other types come from the repository. An empty paramTypes gives an
        /// empty sequence.
        /// </summary>
        public IEnumerable<SysParameter> ListByParamTypes(IEnumerable<SysParamTypeEnum> paramTypes)
        {
            IEnumerable<SysParameter> list = new List<SysParameter>();
            foreach (SysParamTypeEnum type in paramTypes)
            {
                IEnumerable<SysParameter> l = null;
                if (type == SysParamTypeEnum.Languages)
                {
                    l = ListSupportLanguageParameters();
                }
                else
                {
                    l = GetRepository().ListByParamType(type);
                }
                // Union is deferred, so the combined sequence is evaluated when the caller
                // enumerates it. Duplicates are removed using the default equality comparer of
                // SysParameter, and the first occurrence is kept in encounter order. Listing
                // Languages twice yields each language entry once only if SysParameter treats the
                // two freshly built copies as equal.
                list = list.Union(l);
            }
            return list;
        }

        #region 初始化默认系统参数
        /// <summary>
        /// 初始化默认系统参数,如果已经存在就不再插入
        /// </summary>
        /// <returns>是否有Add数据到数据表</returns>
        public bool CheckInitialData()
        {
            // Stays false unless at least one default is inserted. Callers can use the result to
            // learn whether this run changed the table.
            var result = false;
            foreach (var item in ListInitDefault())
            {
                // Matches by ParamCode only. A stored row is never overwritten, even if its value
                // or type differs from the default. Only codes missing from the table are
                // inserted.
                if (GetById(item.ParamCode) == null)
                {
                    this.Add(item);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 列出默认系统参数
        /// </summary>
        /// <returns></returns>
        private IList<SysParameter> ListInitDefault()
        {
            // Builds a new list on every call. Values are stored as strings: flags as "true" or
            // "false", numbers as digit text, and a few settings as empty text.
            var list = new List<SysParameter>();
            // The value is a comma-separated list of table names, held as one string under the
            // DBBackup type.
            var item = new SysParameter
            {
                ParamCode = "backup_db_script_tables_20240224",
                ParamValue = "course,drawerdevice,itemgrouptable,machineid,payment,picturemeta,presetnote,printcondition,printerdevice,printerdeviceitem,profile,holidaytable,sysparameter,tablepage,tableset,accessmenu,menu,usergrouptable,ingredientstable,instructionlink,instructionlinkgroup,category,menugrouptable,menuitem,menuItemrelation,presetnotegroup,subitemgroup,submenulinkdetail,submenulinkhead,CategoryMenuItem,MenuGroupLinkCategory",
                Notes = "脚本备份表",
                ParamType = SysParamTypeEnum.DBBackup,
                OrderIndex = 0
            };
            list.Add(item);

            // HOLD_ENABLED and the order-type HOLD flags below belong to TimingSetting. A save of
            // that type through the UpdateParams overload that takes an envelope also triggers
            // RefreshLangSettings(true).
            item = new SysParameter
            {
                ParamCode = "HOLD_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.TimingSetting,
                OrderIndex = 2
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "DINE_IN_HOLD_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.TimingSetting,
                OrderIndex = 3
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "TAKE_AWAY_HOLD_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.TimingSetting,
                OrderIndex = 4
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "QUICK_SALE_HOLD_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.TimingSetting,
                OrderIndex = 5
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "DELIVERY_HOLD_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.TimingSetting,
                OrderIndex = 6
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "PICK_UP_HOLD_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.TimingSetting,
                OrderIndex = 7
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "DISHES_PREPARE_TIMES",
                ParamValue = "0",
                ParamType = SysParamTypeEnum.TimingSetting,
                OrderIndex = 8
            };
            list.Add(item);

            // The two table-time settings belong to TableTrackingSetting, which is also one of the
            // types that trigger a language rebuild on save.
            item = new SysParameter
            {
                ParamCode = "TABLE_TIME_LIMIT_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.TableTrackingSetting,
                OrderIndex = 10
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "TABLE_TIME_LIMIT",
                ParamValue = "0",
                ParamType = SysParamTypeEnum.TableTrackingSetting,
                OrderIndex = 11
            };
            list.Add(item);

            // CustomerSetting is the last of the four types that trigger a language rebuild in the
            // UpdateParams overload that takes an envelope.
            item = new SysParameter
            {
                ParamCode = "PERSON_NECESSARY_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.CustomerSetting,
                OrderIndex = 14
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "KDS_DISCOLOR_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.KDSSetting,
                OrderIndex = 15
            };
            list.Add(item);

            // The three alert-phase entries start with empty values under KDSSetting. As with
            // every default, a value stored later is never reset by CheckInitialData.
            item = new SysParameter
            {
                ParamCode = "FIRST_ALERT_START_PHASES",
                ParamValue = "",
                ParamType = SysParamTypeEnum.KDSSetting,
                OrderIndex = 16
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "SECOND_ALERT_START_PHASES",
                ParamValue = "",
                ParamType = SysParamTypeEnum.KDSSetting,
                OrderIndex = 17
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "THIRD_ALERT_START_PHASES",
                ParamValue = "",
                ParamType = SysParamTypeEnum.KDSSetting,
                OrderIndex = 18
            };
            list.Add(item);

            // This entry and the three KDS time entries below share OrderIndex 18 with
            // THIRD_ALERT_START_PHASES. Sorting by OrderIndex alone therefore leaves their
            // relative order to how the sort handles ties.
            item = new SysParameter
            {
                ParamCode = "KDS_ORDER_TIME_SORT_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.KDSSetting,
                OrderIndex = 18
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "KDS_DININ_TIME",
                ParamValue = "0",
                ParamType = SysParamTypeEnum.KDSSetting,
                OrderIndex = 18
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "KDS_TAKEAWAY_TIME",
                ParamValue = "0",
                ParamType = SysParamTypeEnum.KDSSetting,
                OrderIndex = 18
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "KDS_QUICK_SALE_TIME",
                ParamValue = "0",
                ParamType = SysParamTypeEnum.KDSSetting,
                OrderIndex = 18
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "ZIITO_EACH_ITEM_BALANCE_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.ZiitoSetting,
                OrderIndex = 20
            };
            list.Add(item);

            // ASSIGN_DINING_TIME_ENABLED and the order-type ASSIGN flags after it all belong to
            // AssignTimeSetting, as does DUETIME_POP_POSITION further down.
            item = new SysParameter
            {
                ParamCode = "ASSIGN_DINING_TIME_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.AssignTimeSetting,
                OrderIndex = 21
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "ASSIGN_DINE_IN_TIME_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.AssignTimeSetting,
                OrderIndex = 22
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "ASSIGN_TAKE_AWAY_TIME_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.AssignTimeSetting,
                OrderIndex = 23
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "ASSIGN_QUICK_SALE_TIME_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.AssignTimeSetting,
                OrderIndex = 24
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "ASSIGN_DELIVERY_TIME_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.AssignTimeSetting,
                OrderIndex = 25
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "ASSIGN_PICK_UP_TIME_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.AssignTimeSetting,
                OrderIndex = 26
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "AUTO_TO_CHECKOUT_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.CheckoutSetting,
                OrderIndex = 27
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "DUETIME_POP_POSITION",
                ParamValue = "0",
                ParamType = SysParamTypeEnum.AssignTimeSetting,
                OrderIndex = 28
            };
            list.Add(item);

            // CHECKOUT_PATTERN_01 defaults to "true" and CHECKOUT_PATTERN_02 to "false", so only
            // the first pattern starts switched on.
            item = new SysParameter
            {
                ParamCode = "CHECKOUT_PATTERN_01",
                ParamValue = "true",
                ParamType = SysParamTypeEnum.CheckoutSetting,
                OrderIndex = 29
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "CHECKOUT_PATTERN_02",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.CheckoutSetting,
                OrderIndex = 30
            };
            list.Add(item);

            // LOCK_SCREEN_TIME is stored as the text "5", and LOCK_SCREEN_TIME_ENABLE starts as
            // "true".
            item = new SysParameter
            {
                ParamCode = "LOCK_SCREEN_TIME",
                ParamValue = "5",
                ParamType = SysParamTypeEnum.SystemSetting,
                OrderIndex = 31
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "LOCK_SCREEN_TIME_ENABLE",
                ParamValue = "true",
                ParamType = SysParamTypeEnum.SystemSetting,
                OrderIndex = 32
            };
            list.Add(item);
            // This entry and the two SystemSetting entries after it share OrderIndex 32 with
            // LOCK_SCREEN_TIME_ENABLE.
            item = new SysParameter
            {
                ParamCode = "ORDER_CACHED_WHEN_LOCK_SCREEN",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.SystemSetting,
                OrderIndex = 32
            };
            list.Add(item);
            item = new SysParameter
            {
                ParamCode = "SEND_TO_KITCHEN_TIPS_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.SystemSetting,
                OrderIndex = 32
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "DISCOUNT_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.SystemSetting,
                OrderIndex = 32
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "INPUT_TABLE_NO_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.TableSetting,
                OrderIndex = 33
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "COUNTER_PAYMENT_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.TableSetting,
                OrderIndex = 33
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "ATTENDANCE_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.UserSetting,
                OrderIndex = 34
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "RELATE_DEPUTY_ENABLED",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.UserSetting,
                OrderIndex = 35
            };
            list.Add(item);

            // MemberBackImageParameters chooses among these four CRMSetting codes by the request's
            // language index. It uses the numbered code for language2 to language4 and otherwise
            // falls back to the first row of the type.
            item = new SysParameter
            {
                ParamCode = "CRM_MEMBER_IMAGE1_CODE",
                ParamValue = "",
                ParamType = SysParamTypeEnum.CRMSetting,
                OrderIndex = 36
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "CRM_MEMBER_IMAGE2_CODE",
                ParamValue = "",
                ParamType = SysParamTypeEnum.CRMSetting,
                OrderIndex = 37
            };
            list.Add(item);
            item = new SysParameter
            {
                ParamCode = "CRM_MEMBER_IMAGE3_CODE",
                ParamValue = "",
                ParamType = SysParamTypeEnum.CRMSetting,
                OrderIndex = 38
            };
            list.Add(item);
            item = new SysParameter
            {
                ParamCode = "CRM_MEMBER_IMAGE4_CODE",
                ParamValue = "",
                ParamType = SysParamTypeEnum.CRMSetting,
                OrderIndex = 39
            };
            list.Add(item);
            // These four CRMJoinMemberSetting codes are the ones MemberBackImageParameters selects
            // from for any type other than CRMSetting.
            item = new SysParameter
            {
                ParamCode = "CRM_JOIN_MEMBER_IMAGE1_CODE",
                ParamValue = "",
                ParamType = SysParamTypeEnum.CRMJoinMemberSetting,
                OrderIndex = 40
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "CRM_JOIN_MEMBER_IMAGE2_CODE",
                ParamValue = "",
                ParamType = SysParamTypeEnum.CRMJoinMemberSetting,
                OrderIndex = 41
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "CRM_JOIN_MEMBER_IMAGE3_CODE",
                ParamValue = "",
                ParamType = SysParamTypeEnum.CRMJoinMemberSetting,
                OrderIndex = 42
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "CRM_JOIN_MEMBER_IMAGE4_CODE",
                ParamValue = "",
                ParamType = SysParamTypeEnum.CRMJoinMemberSetting,
                OrderIndex = 43
            };
            list.Add(item);

            // The AutoPrint checklist flags all start as "false" under PrintSetting.
            item = new SysParameter
            {
                ParamCode = "AutoPrintDeliveryChecklist",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.PrintSetting,
                OrderIndex = 44
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "AutoPrintPickUpChecklist",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.PrintSetting,
                OrderIndex = 45
            };
            list.Add(item);
            item = new SysParameter
            {
                ParamCode = "AutoPrintQuickChecklist",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.PrintSetting,
                OrderIndex = 46
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "AutoPrintTableChecklist",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.PrintSetting,
                OrderIndex = 47
            };
            list.Add(item);
            item = new SysParameter
            {
                ParamCode = "AutoPrintTakeAwayChecklist",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.PrintSetting,
                OrderIndex = 48
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "SpecialChargeName",
                ParamValue = "Special Charge",
                ParamType = SysParamTypeEnum.CheckoutSetting,
                OrderIndex = 49
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "WEIGHT_UNIT",
                ParamValue = "kg",
                ParamType = SysParamTypeEnum.MeasureUnit,
                OrderIndex = 50
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "PrintMerchantCopy",
                ParamValue = "true",
                ParamType = SysParamTypeEnum.ReportSetting,
                OrderIndex = 51
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "NotPrintCustomerCopy",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.ReportSetting,
                OrderIndex = 52
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "PrintDeclinedCopy",
                ParamValue = "true",
                ParamType = SysParamTypeEnum.ReportSetting,
                OrderIndex = 53
            };
            list.Add(item);

            // DropTheFraction carries OrderIndex 65, which places it after the ACC_PAYMENT_TERMS
            // entry declared further down.
            item = new SysParameter
            {
                ParamCode = "DropTheFraction",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.ReportSetting,
                OrderIndex = 65
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "PRINT_CUSTOMER_NAME_ON_JOB_LIST_TOP",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.PrintSetting,
                OrderIndex = 54
            };
            list.Add(item);

            // The label settings are stored as text: "true" for direction and "1" for font size.
            item = new SysParameter
            {
                ParamCode = "PRINT_LABEL_DIRECTION_FORWARD",
                ParamValue = "true",
                ParamType = SysParamTypeEnum.PrintLabelSetting,
                OrderIndex = 55
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "PRINT_LABEL_FONT_SIZE",
                ParamValue = "1",
                ParamType = SysParamTypeEnum.PrintLabelSetting,
                OrderIndex = 56
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "PRINT_JOB_LIST_ESC_POS_UPSIDE_DOWN",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.PrintLabelSetting,
                OrderIndex = 57
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "CHANGE_USER_LOGIN_NO_NEED_PASSWORD",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.SystemSetting,
                OrderIndex = 58
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "GST_NAME",
                ParamValue = "G.S.T",
                ParamType = SysParamTypeEnum.SystemSetting,
                OrderIndex = 59
            };
            list.Add(item);

            // DEFAULT_MEAL_TYPE starts as the text "-1".
            item = new SysParameter
            {
                ParamCode = "DEFAULT_MEAL_TYPE",
                ParamValue = "-1",
                ParamType = SysParamTypeEnum.SystemSetting,
                OrderIndex = 60
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "ACC_SALSE_ENABLE",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.ReportSetting,
                OrderIndex = 61
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "ACC_SALE_EMAIL_FREQUENCY",
                ParamValue = "0",
                ParamType = SysParamTypeEnum.ReportSetting,
                OrderIndex = 62
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "ACC_PAYMENT_DETAIL",
                ParamValue = "",
                ParamType = SysParamTypeEnum.ReportSetting,
                OrderIndex = 63
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "ACC_PAYMENT_TERMS",
                ParamValue = "",
                ParamType = SysParamTypeEnum.ReportSetting,
                OrderIndex = 64
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "XERO_PUSH_ENABLE",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.XeroSetting,
                OrderIndex = 66
            };
            list.Add(item);

            // SYNC_TABLE_LOG_RECOVER is one of the few defaults that start as "true".
            item = new SysParameter
            {
                ParamCode = "SYNC_TABLE_LOG_RECOVER",
                ParamValue = "true",
                ParamType = SysParamTypeEnum.AutoSyncSetting,
                OrderIndex = 67
            };
            list.Add(item);

            item = new SysParameter
            {
                ParamCode = "REPORT_ACCESS_AFTER_CASH_DECLARATION",
                ParamValue = "false",
                ParamType = SysParamTypeEnum.CashDeclarationSetting,
                OrderIndex = 68
            };
            list.Add(item);
            return list;
        }
        #endregion

        /// <summary>
        /// Picks the image parameter for the current request's language. language2 to language4 map
        /// to the codes ending in 2 to 4. For type CRMSetting the member codes are used, and for
        /// any other type the join-member codes are used. Example: language3 with CRMSetting looks
        /// for CRM_MEMBER_IMAGE3_CODE.
        /// </summary>
        public SysParameter MemberBackImageParameters(SysParamTypeEnum type) {
            IEnumerable<SysParameter> list = GetRepository().ListByParamType(type);
            // Reads the language index from RequestThread, so the result depends on the caller's
            // request context, not on any argument.
            LanguageIndexEnum currentLang = RequestThread.CurrentLangIndex;
            SysParameter r = null;
            if (currentLang == LanguageIndexEnum.language2) {
                if (type == SysParamTypeEnum.CRMSetting) {
                    r = list.Where(x => x.ParamCode == "CRM_MEMBER_IMAGE2_CODE").FirstOrDefault();
                } else {
                    r = list.Where(x => x.ParamCode == "CRM_JOIN_MEMBER_IMAGE2_CODE").FirstOrDefault();
                }
            } else if (currentLang == LanguageIndexEnum.language3) {
                if (type == SysParamTypeEnum.CRMSetting) {
                    r = list.Where(x => x.ParamCode == "CRM_MEMBER_IMAGE3_CODE").FirstOrDefault();
                } else {
                    r = list.Where(x => x.ParamCode == "CRM_JOIN_MEMBER_IMAGE3_CODE").FirstOrDefault();
                }

            } else if (currentLang == LanguageIndexEnum.language4) {
                if (type == SysParamTypeEnum.CRMSetting) {
                    r = list.Where(x => x.ParamCode == "CRM_MEMBER_IMAGE4_CODE").FirstOrDefault();
                } else {
                    r = list.Where(x => x.ParamCode == "CRM_JOIN_MEMBER_IMAGE4_CODE").FirstOrDefault();
                }
            }
            // Covers language1, any other index, and a numbered code with no stored row. The first
            // row the repository returns for the type is used instead, or null when the type has
            // no rows.
            if (r == null) {
                r = list.FirstOrDefault();
            }

            return r;
        }
    }
}
