/*
 * Serves active promotion definitions to clients filtered by channel, and stores an order's
 * promotion attribution snapshot once the client reports it. ListActivePromotions reads the active
 * set from the menu promotion repository, keeps those whose comma-separated channel column
 * contains the requested channel, and returns them with a single ruleset etag. SaveRecord flattens
 * a PromotionRecordRequest into one PromotionApplicationRecord, serializing the first applied
 * promotion's line and fee attributions to JSON, and returns the new snowflake id. The DTO classes
 * below are the wire shapes for both calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Facade.Promotion
{
    public class PromotionFacade
    {
        [Inject]
        public IMenuItemPromotionRepository MenuItemPromotionRepository { get; set; }

        [Inject]
        public IPromotionApplicationRecordRepository PromotionApplicationRecordRepository { get; set; }

        /// <summary>
        /// A null or empty channel disables filtering and every active promotion is returned; a
        /// null repository result yields an empty list.
        /// </summary>
        public PromotionListDTO ListActivePromotions(string channel)
        {
            var promos = MenuItemPromotionRepository.ListActive() ?? new List<MenuItemPromotion>();
            var result = new List<PromotionDefinitionDTO>();
            string etag = null;

            foreach (var p in promos)
            {
                // channel 过滤：按门店当前渠道选取 channels 列含该渠道的促销
                if (!string.IsNullOrEmpty(channel) && !ChannelMatches(p.Channels, channel))
                    continue;

                // The etag is the first non-null RulesetEtag among the promotions that pass the
                // filter, so it stays null when none carries one; e.g. etags null, "e7", "e9" give
                // "e7".
                etag = etag ?? p.RulesetEtag;
                result.Add(new PromotionDefinitionDTO
                {
                    PromotionId = p.PromotionId,
                    Name = p.Name,
                    Priority = p.Priority,
                    Version = p.PromotionVersion,
                    DefinitionJson = p.DefinitionJson,
                });
            }

            return new PromotionListDTO
            {
                RulesetEtag = etag,
                Promotions = result,
            };
        }

        /// <summary>
        /// Trims each comma-separated entry and compares case-insensitively, so " Dine_In ,web"
        /// matches "dine_in"; a promotion with no channels never matches a non-empty filter.
        /// </summary>
        private static bool ChannelMatches(string channelsCsv, string channel)
        {
            if (string.IsNullOrEmpty(channelsCsv)) return false;
            return channelsCsv.Split(',')
                .Select(c => c.Trim())
                .Any(c => string.Equals(c, channel, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 归因快照入库（OP-1 批准，订单建单成功后追加调用）。
        /// </summary>
        public long SaveRecord(PromotionRecordRequest req)
        {
            if (req == null) throw new ArgumentNullException(nameof(req));

            var now = DateUtils.NowTime;
            // Only the first entry of AppliedPromotions is kept; any further applied promotions
            // are not stored in the record.
            var applied = req.AppliedPromotions != null && req.AppliedPromotions.Count > 0
                ? req.AppliedPromotions[0]
                : null;

            // AppliedPromotionId from the request takes precedence over the first applied
            // promotion's id, so a client that sends only the id still gets it stored, with name,
            // reward type and attributions left null and version 0.
            var record = new PromotionApplicationRecord
            {
                Id = IdUtil.GetNextSnowflakeID(),
                OrderId = req.OrderId,
                EvaluatedAt = ParseEvaluatedAt(req.EvaluatedAt, now),
                EngineVersion = req.EngineVersion,
                SchemaVersion = req.SchemaVersion,
                RulesetEtag = req.RulesetEtag,
                Channel = req.Channel,
                PricingMode = req.PricingMode,
                OrderSubtotalMinor = req.OrderSubtotalMinor,
                OrderTotalMinor = req.OrderTotalMinor,
                TotalDiscountMinor = req.TotalDiscountMinor,
                AppliedPromotionId = req.AppliedPromotionId ?? applied?.PromotionId,
                PromotionName = applied?.Name,
                RewardType = applied?.RewardType,
                PromotionVersion = applied?.PromotionVersion ?? 0,
                LineAttributionsJson = SerializeOrNull(applied?.LineAttributions),
                FeeAttributionsJson = SerializeOrNull(applied?.FeeAttributions),
                VerifyResult = "TRUSTED",
                CreatedAt = now
            };

            PromotionApplicationRecordRepository.Add(record);
            return record.Id;
        }

        /// <summary>
        /// Blank input or text that does not parse falls back to the caller's now; RoundtripKind
        /// keeps the kind, so a string ending in Z yields a Utc DateTime rather than local time.
        /// </summary>
        private static DateTime ParseEvaluatedAt(string evaluatedAt, DateTime fallback)
        {
            if (string.IsNullOrWhiteSpace(evaluatedAt))
                return fallback;
            return DateTime.TryParse(evaluatedAt, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var parsed)
                ? parsed
                : fallback;
        }

        /// <summary>
        /// Returns null instead of "[]" for an empty collection, so a record without attributions
        /// stores null in both JSON columns; any other non-null value is serialized with default
        /// Json.NET settings.
        /// </summary>
        private static string SerializeOrNull(object value)
        {
            if (value == null)
                return null;
            if (value is ICollection col && col.Count == 0)
                return null;
            return JsonConvert.SerializeObject(value);
        }
    }

    public class PromotionListDTO
    {
        /// <summary>整批规则版本号（客户端用于变更检测）</summary>
        public string RulesetEtag { get; set; }

        /// <summary>按渠道过滤后的 ACTIVE 促销</summary>
        public List<PromotionDefinitionDTO> Promotions { get; set; } = new List<PromotionDefinitionDTO>();
    }

    /// <summary>单条促销传输 DTO（与 MenuItemPromotion 实体松耦合）</summary>
    public class PromotionDefinitionDTO
    {
        public string PromotionId { get; set; }
        public string Name { get; set; }
        public long Priority { get; set; }
        public long Version { get; set; }
        /// <summary>§2.3 claim 数组 JSON 字符串，客户端直接交给 PromotionEngine</summary>
        public string DefinitionJson { get; set; }
    }

    /// <summary>
    /// Amounts are minor units held as longs; SaveRecord copies them to the record unchanged.
    /// </summary>
    public class PromotionRecordRequest
    {
        /// <summary>对应 order_head.OrderNo，建单成功后写入</summary>
        public string OrderId { get; set; }
        /// <summary>ISO8601 UTC 求值时间（yyyy-MM-ddTHH:mm:ssZ 或 DateTime.ToString("O")）</summary>
        public string EvaluatedAt { get; set; }
        public string EngineVersion { get; set; }
        public int SchemaVersion { get; set; }
        public string RulesetEtag { get; set; }
        public string Channel { get; set; }
        /// <summary>SHARE_CART / INDEPENDENT</summary>
        public string PricingMode { get; set; }
        /// <summary>2.5：分单位 Σ 行到手（§3.7 CartStateSnapshot.subtotal = checkout.total）</summary>
        public long OrderSubtotalMinor { get; set; }
        /// <summary>1：Σ lines.finalTotal + fees.value（§3.7 CartStateSnapshot.total）</summary>
        public long OrderTotalMinor { get; set; }
        public long TotalDiscountMinor { get; set; }
        /// <summary>兼容旧客户端/单促销快捷入队；新客户端 AppliedPromotions 为空时仍落单条</summary>
        public string AppliedPromotionId { get; set; }
        /// <summary>当前为规划产物：SHARE_CART 档必填；INDEPENDENT 预留（OP-5 方案 A）。</summary>
        public List<AppliedPromotionDto> AppliedPromotions { get; set; } = new List<AppliedPromotionDto>();
    }

    /// <summary>
    /// Both attribution lists start empty, which SerializeOrNull turns into null columns unless
    /// entries are added.
    /// </summary>
    public class AppliedPromotionDto
    {
        public string PromotionId { get; set; }
        public long PromotionVersion { get; set; }
        public string Name { get; set; }
        public string RewardType { get; set; }
        public List<LineAttributionDto> LineAttributions { get; set; } = new List<LineAttributionDto>();
        public List<FeeAttributionDto> FeeAttributions { get; set; } = new List<FeeAttributionDto>();
    }

    public class LineAttributionDto
    {
        public string LineId { get; set; }
        /// <summary>0 基 Unit 下标（§2.6.3 第 6 条）</summary>
        public int Unit { get; set; }
        public string ProductId { get; set; }
        public long DiscountMinor { get; set; }
    }

    public class FeeAttributionDto
    {
        public string FeeType { get; set; }
        public long DiscountMinor { get; set; }
    }
}
