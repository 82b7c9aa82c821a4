/*
 * Brings the local price table configs into line with the list returned by the price table config
 * service, matching entries on PriceTableCode. With no remote entries, every local config is given
 * status 1. With no local configs, all remote entries that are not stopped are added in one batch.
 * Otherwise, each remote entry is handled on its own. A matched entry gets status 1 if the remote
 * one is stopped, or is rebuilt if the versions differ. An unmatched entry is added unless it is
 * stopped. Local codes missing from the remote list are then given status 1 as well. Status 1 is
 * used both for stopped and for deleted entries.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Dommain.PriceTable;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Respository;

namespace Ralvario.Quokka.Facade.Sync
{
    public class SyncPriceTableConfigFacade
    {
        [Inject]
        public IPriceTableConfigService PriceTableConfigService { get; set; }

        [Inject]
        public IPriceTableConfigRepository PriceTableConfigRepository { get; set; }

        /// <summary>
        /// Each repository write is its own call, so an exception partway leaves the earlier writes
        /// in place and is only logged at the end.
        /// </summary>
        public void SyncOnlinePriceTableConfig()
        {
            try
            {
                var priceTableConfigDTOs = PriceTableConfigService.ListPriceTableConfig();
                var priceTableConfigs = PriceTableConfigRepository.ListAllValidConfig();
                // A null or empty remote list sends control to the else branch, which sets status
                // 1 on every valid local config.
                if (priceTableConfigDTOs != null && priceTableConfigDTOs.Count > 0)
                {
                    // With no local configs every cloud entry that is not stopped is added, like
                    // the per-item path below which skips stopped new entries.
                    if (priceTableConfigs == null || priceTableConfigs.Count() == 0)
                    {
                        var configs = assemblePriceTableConfigs(priceTableConfigDTOs.Where(dto => !dto.StopFlag).ToList());
                        PriceTableConfigRepository.BatchAdd(configs);
                    }
                    else
                    {
                        foreach (var configDTO in priceTableConfigDTOs)
                        {
                            var code = configDTO.PriceTableCode;
                            // If several local configs share a code, only the first one returned
                            // is compared and changed.
                            if (priceTableConfigs.Any(config => config.PriceTableCode == code))
                            {
                                var localConfig = priceTableConfigs.FirstOrDefault(c => c.PriceTableCode == code);
                                if (configDTO.StopFlag)
                                {
                                    // Only a status change is written; a stopped entry keeps its
                                    // other local values even when its version differs.
                                    if (localConfig.Status != 1)
                                    {
                                        localConfig.Status = 1;
                                        // The local object is also changed, but only the
                                        // repository call persists the status.
                                        PriceTableConfigRepository.updateStatus(configDTO.PriceTableCode, 1);
                                    }
                                }
                                else
                                {
                                    // A version mismatch, e.g. local 3 against remote 4, replaces
                                    // the whole row from the DTO; equal versions cause no write
                                    // even if other fields differ.
                                    if (localConfig.Version != configDTO.Version)
                                    {
                                        // The new object comes from the DTO, so any local-only
                                        // values such as Status are not copied over.
                                        localConfig = assemblePriceTableConfig(configDTO);
                                        PriceTableConfigRepository.UpdateById(localConfig, localConfig.PriceTableCode);
                                    }
                                }

                            }

                            else
                            {

                                if (!configDTO.StopFlag)  //如果是新数据应该被加入，但是需要注意的是如果它同时也是停用了，应该不应该添加，应该等待下次做处理，直到它启用后再添加进来
                                {
                                    var config = assemblePriceTableConfig(configDTO);
                                    PriceTableConfigRepository.Add(config);
                                }
                            }
                        }
                        // The set holds every remote code, stopped ones included, so a stopped
                        // remote entry is never treated as deleted here.
                        HashSet<string> priceTableCodesInList2 = new HashSet<string>(priceTableConfigDTOs.Select(dto => dto.PriceTableCode));

                        // Local codes with no remote counterpart are set to status 1 on every run,
                        // with no check of their current status.
                        var configDeleted = priceTableConfigs.Where(config => !priceTableCodesInList2.Contains(config.PriceTableCode)).ToList();
                        if (configDeleted != null && configDeleted.Count() > 0)
                        {
                            foreach (var item in configDeleted)
                            {
                                PriceTableConfigRepository.updateStatus(item.PriceTableCode, 1);//删除操作当做停用处理
                            }

                        }
                    }
                }
                else
                {
                    if (priceTableConfigs != null && priceTableConfigs.Count() > 0)
                    {
                        foreach (var item in priceTableConfigs)
                        {
                            PriceTableConfigRepository.updateStatus(item.PriceTableCode, 1);//删除操作当做停用处理
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex, "价格表同步异常，请检查网络");
            }
        }

        /// <summary>
        /// Maps each DTO in order; an empty list gives an empty list.
        /// </summary>
        public List<PriceTableConfig> assemblePriceTableConfigs(List<PriceTableConfigDTO> priceTableConfigDTOs)
        {
            var priceTableConfigList = new List<PriceTableConfig>();
            foreach (var priceTableConfigDTO in priceTableConfigDTOs)
            {
                PriceTableConfig priceTableConfig = assemblePriceTableConfig(priceTableConfigDTO);
                priceTableConfigList.Add(priceTableConfig);
            }
            return priceTableConfigList;
        }

        /// <summary>
        /// List fields are stored as comma-joined text and null becomes an empty string, e.g.
        /// ItemCodes ["A","B"] becomes "A,B". Status is not set.
        /// </summary>
        public PriceTableConfig assemblePriceTableConfig(PriceTableConfigDTO priceTableConfigDTO)
        {
            return new PriceTableConfig
            {
                Amount = priceTableConfigDTO.Amount,
                Version = priceTableConfigDTO.Version,
                CentOff = priceTableConfigDTO.CentOff,
                Rate = priceTableConfigDTO.Rate,
                RoundingType = priceTableConfigDTO.RoundingType,
                PriceType = priceTableConfigDTO.PriceType,
                PriceTableCode = priceTableConfigDTO.PriceTableCode,
                PriceTableName = priceTableConfigDTO.PriceTableName,
                ItemCodes = priceTableConfigDTO.ItemCodes == null ? string.Empty : string.Join(",", priceTableConfigDTO.ItemCodes),
                ItemTypes = priceTableConfigDTO.ItemTypes == null ? string.Empty : string.Join(",", priceTableConfigDTO.ItemTypes),
                CategoryCodes = priceTableConfigDTO.CategoryCodes == null ? string.Empty : string.Join(",", priceTableConfigDTO.CategoryCodes),
                Channels = priceTableConfigDTO.Channels == null ? string.Empty : string.Join(",", priceTableConfigDTO.Channels),
            };
        }


    }
}
