/*
 * Maps one promotion row received from the online List endpoint onto the local MenuItemPromotion
 * entity, deriving a channel CSV from the definition JSON so the store side can filter without
 * parsing JSON.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 对应 Online <c>sync_promotion_master</c> 单行（Online List 接口元素）。
    /// </summary>
    public class PromotionSyncDto
    {
        public long Id { get; set; }
        public string PromotionCode { get; set; }
        public string Name { get; set; }
        public string PromotionType { get; set; }
        public int? Priority { get; set; }
        public bool? Enabled { get; set; }
        public string DefinitionJson { get; set; }
        public long? Version { get; set; }

        /// <summary>
        /// 从 DefinitionJson 解析 "channels" 数组，合成 CSV，存主表 E24
        /// 以便门店端不反解 JSON 就能过滤，也方便 DBA 查询。
        /// </summary>
        public MenuItemPromotion ToEntity(string menuVersion)
        {
            // Missing priority and version become 0, a null Enabled maps to inactive (0), and
            // RulesetEtag is always written as null here.
            return new MenuItemPromotion
            {
                Id = Id,
                PromotionId = PromotionCode,
                Name = Name,
                Priority = Priority ?? 0,
                PromotionVersion = Version ?? 0,
                Active = (Enabled ?? false) ? 1 : 0,
                RulesetEtag = null,
                DefinitionJson = DefinitionJson,
                Channels = ExtractChannels(DefinitionJson),
                MenuVersion = menuVersion,
            };
        }

        private static string ExtractChannels(string definitionJson)
        {
            if (string.IsNullOrWhiteSpace(definitionJson)) return null;
            try
            {
                var j = JObject.Parse(definitionJson);
                var arr = j["channels"] as JArray;
                if (arr == null) return null;
                // Blank entries are dropped before joining, so {"channels":["A"," ","B"]} becomes
                // "A,B"; an empty or whitespace-only array, a missing key, a non-array value or a
                // root that is not an object all give null.
                var tags = string.Join(",", arr.Select(t => t.ToString()).Where(s => !string.IsNullOrWhiteSpace(s)));
                return string.IsNullOrEmpty(tags) ? null : tags;
            }
            catch
            {
                // 解析失败不影响促销本体入库；channels 仅作 CSV 备份起到索引作用，不强制
                return null;
            }
        }
    }
}
