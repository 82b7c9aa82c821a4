/*
 * Loads branch price-table rules, either from the eagle service over HTTP or from the product
 * repository, and turns the stored comma-separated rule fields into DTO lists.
 * AssemblePriceTableConfigDTO expands category codes into item codes through the menu item
 * repository, so the injected repositories must be set before the repository-backed paths run.
 * GetPrice builds a candidate from every rule that matches an item, item type and channel, applies
 * that rule's rounding and cent-off, then picks one candidate. GetPriceTableChannel maps a product
 * code to the channel value that GetPrice matches against.
 */
using Ninject;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Online.Service.Dommain.PriceTable;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Enums;
using IMenuItemRepository = Ralvario.Quokka.Product.Service.Domain.Repository.IMenuItemRepository;
namespace Ralvario.Quokka.Online.Service.Application.Impl
{
    using Ralvario.Quokka.Online.Service.Application;
    using Ralvario.Quokka.Product.Service.Domain.Respository;

    public class PriceTableConfigService : IPriceTableConfigService
    {
        /// <summary>
        /// Set by Ninject property injection; ListPriceTableConfigDTOs reads all valid configs
        /// through it.
        /// </summary>
        [Inject]
        public IPriceTableConfigRepository PriceTableConfigRepository { get; set; }
        /// <summary>
        /// Used only when a rule has category codes, to list the menu items in those categories.
        /// </summary>
        [Inject]
        public IMenuItemRepository MenuItemRepository { get; set; }
        /// <summary>
        /// 价格表列表
        /// </summary>
        public List<PriceTableConfigDTO> ListPriceTableConfig()
        {
            // The merchant and branch ids form the URL path, and no query data is sent (the data
            // argument is null).
            var url = string.Format(
                $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/priceTable/branch-priceTableConfigs/{RequestContext.MerchantId}/{RequestContext.BranchId}");
            var httpHelper = new HttpHelper<List<PriceTableConfigDTO>>();
            var response = httpHelper.HTTPGet(url, null);
            // Only a Code of "400" throws; any other code returns response.Data as it is, which
            // may be null.
            if (response.Code == "400")
            {
                throw new Exception("请求异常");
            }
            return response.Data;
        }
        
        /// <summary>
        /// A null or empty input gives an empty list, never null; otherwise each entity maps to
        /// exactly one DTO, in input order.
        /// </summary>
        public List<PriceTableConfigDTO> transferToPriceTableConfigDTOs(
            IEnumerable<Ralvario.Quokka.Product.Service.Domain.Entity.PriceTableConfig> priceTableConfigs)
        {
            List<PriceTableConfigDTO> priceTableConfigDTOs = new List<PriceTableConfigDTO>();
            if (priceTableConfigs == null || priceTableConfigs.Count() == 0)
            {
                return priceTableConfigDTOs;
            }

            foreach (var entity in priceTableConfigs)
            {
                var priceTableConfigDTO = AssemblePriceTableConfigDTO(entity);
                priceTableConfigDTOs.Add(priceTableConfigDTO);
            }

            return priceTableConfigDTOs;
        }

        public PriceTableConfigDTO AssemblePriceTableConfigDTO(
            Ralvario.Quokka.Product.Service.Domain.Entity.PriceTableConfig priceTableConfig)
        {
            // ItemTypes and Channels become null when the stored string is blank, and int.Parse
            // throws FormatException on any non-numeric piece, including the empty piece left by a
            // trailing comma.
            var entity = new PriceTableConfigDTO()
            {
                CentOff = priceTableConfig.CentOff,
                ItemTypes = !string.IsNullOrWhiteSpace(priceTableConfig.ItemTypes)
                    ? priceTableConfig.ItemTypes.Split(',').Select(x => int.Parse(x)).ToList()
                    : null,
                Rate = priceTableConfig.Rate,
                Amount = priceTableConfig.Amount,
                Version = priceTableConfig.Version,
                PriceTableCode = priceTableConfig.PriceTableCode,
                PriceTableName = priceTableConfig.PriceTableName,
                PriceType = priceTableConfig.PriceType,
                RoundingType = priceTableConfig.RoundingType,
                Channels = !string.IsNullOrWhiteSpace(priceTableConfig.Channels)
                    ? priceTableConfig.Channels.Split(',').Select(x => int.Parse(x)).ToList()
                    : null,
            };
            var categoryCodes = priceTableConfig.CategoryCodes;
            // Item codes are collected in a set, so a code named directly and also through a
            // category appears once: categories holding I1 and I2 plus ItemCodes "I2,I3" give I1,
            // I2 and I3, in no fixed order.
            HashSet<string> itemCodeSet = new HashSet<string>();
            entity.CategoryCodes = !string.IsNullOrWhiteSpace(categoryCodes) ? categoryCodes.Split(',').ToList() : null;
            if (entity.CategoryCodes != null)
            {
                var menuItems = MenuItemRepository.ListMenuItemByCategories(entity.CategoryCodes);
                itemCodeSet.UnionWith(menuItems.Select(menuItem => menuItem.ItemCode).ToList());
            }
            if (!string.IsNullOrWhiteSpace(priceTableConfig.ItemCodes))
            {
                itemCodeSet.UnionWith(priceTableConfig.ItemCodes.Split(','));
            }
            // ItemCodes is always a list, empty when neither categories nor codes are given,
            // whereas CategoryCodes stays null when blank.
            entity.ItemCodes = itemCodeSet.ToList();
            return entity;
        }
        
        //四舍五入到元
        private decimal RoundToNearestDollar(decimal price)
        {
            // Midpoints go away from zero: 2.5 becomes 3 and -2.5 becomes -3.
            return Math.Round(price, 0, MidpointRounding.AwayFromZero);
        }
        //四舍五入到5毛
        private decimal RoundToNearestFiftyCents(decimal price)
        {
            // Rounds to cents first, then snaps by the fraction: below .30 drops to the whole
            // unit, .30 to .79 becomes .50, and .80 or more goes up to the next unit. So 12.29
            // gives 12, 12.30 gives 12.5 and 12.80 gives 13. For a negative price the fraction is
            // negative, so the result is the integer part, truncated toward zero.
            price = Math.Round(price, 2, MidpointRounding.AwayFromZero);
            decimal integerPart = Math.Truncate(price);
            decimal fractionalPart = price - integerPart;
            if (fractionalPart < 0.3m)
            {
                return integerPart;
            }
            else if (fractionalPart < 0.8m)
            {
                return integerPart + 0.5m;
            }
            else
            {
                return integerPart + 1.0m;
            }
        }
        //四舍五入到1角
        private decimal RoundToNearestTenCents(decimal price)
        {
            // Divides by 0.1 to count tenths, rounds that count with midpoints away from zero,
            // then scales back: 3.45 gives 34.5, then 35, then 3.50.
            return Math.Round(price / 0.1m, 0, MidpointRounding.AwayFromZero) * 0.1m;
        }
        //四舍五入到5分
        private decimal RoundToNearestFiveCents(decimal price)
        {
            // Scales by ten so the fifty-cent thresholds act on the second decimal: 3.43 becomes
            // 34.3, snaps to 34.5 and returns 3.45, while 3.48 becomes 34.8, snaps to 35 and
            // returns 3.5.
            return RoundToNearestFiftyCents(price * 10) / 10;
        }
        //根据类型 分别返回结果
        private decimal GetRoundingPriceByType(decimal price, RoundingTypeEnum type)
        {
            // NONE and any unlisted value return the price unchanged.
            switch (type)
            {
                case RoundingTypeEnum.NONE://取消小数
                    return price;
                case RoundingTypeEnum.TEN_CENT://四舍五入到1角
                    return RoundToNearestTenCents(price);
                case RoundingTypeEnum.FIVE_CENT://四舍五入到5分
                    return RoundToNearestFiveCents(price);
                case RoundingTypeEnum.FIFTY_CENT://四舍五入到5毛
                    return RoundToNearestFiftyCents(price);
                case RoundingTypeEnum.ONE_DOLLAR://四舍五入到元
                    return RoundToNearestDollar(price);
                default:
                    return price;
            }
        }
        
        // 计算最终价格
        public decimal GetPrice(string itemCode, 
            List<PriceTableConfigDTO> branchPriceTableConfigInfoList, 
            PriceTableConfigItemTypeEnum itemTypeEnum,
            PriceTableChannelEnum channel, decimal price, decimal referencePrice)
        {
            // Any exception, including ArgumentNullException when the rule list is null, is logged
            // and the original price is returned.
            try
            {
                // 如果列表为空，直接返回price
                if (!branchPriceTableConfigInfoList.Any())
                {
                    return price;
                }
                //计算多出的差价
                decimal priceDifference = price - referencePrice;
                // The unadjusted price is always a candidate, so when no rule matches the result
                // is price, or 0 if price is zero or negative.
                List<decimal> matchRuleTotalPrices = new List<decimal>(){price};
                foreach (var branchPriceTableConfigInfo in branchPriceTableConfigInfoList)
                {
                    // 检查itemCode、itemType和channel
                    if (branchPriceTableConfigInfo.ItemCodes == null || branchPriceTableConfigInfo.ItemTypes == null ||
                        branchPriceTableConfigInfo.Channels == null)
                    {
                        // A rule that lacks its code, type or channel list can never match and is
                        // skipped.
                        continue;
                    }
                    if (branchPriceTableConfigInfo.ItemCodes.Contains(itemCode) &&
                        branchPriceTableConfigInfo.ItemTypes.Contains((int)itemTypeEnum) &&
                        branchPriceTableConfigInfo.Channels.Contains((int)channel))
                    {
                        // Fixed_Price gives Amount plus (price minus referencePrice),
                        // Single_Discount subtracts Amount, and Proportional_Discount subtracts
                        // Rate percent of price, rounded to cents by Math.Round's default to-even
                        // midpoint. Any other price type adds no candidate. Example: price 20,
                        // reference 18 and a fixed Amount of 25 give 27.
                        decimal? matchRulePrice = null;
                        // 调整金额
                        if (branchPriceTableConfigInfo.PriceType == PriceTypeEnum.Fixed_Price)
                        {
                            // 加价
                            matchRulePrice = branchPriceTableConfigInfo.Amount + priceDifference;
                        }
                        else if (branchPriceTableConfigInfo.PriceType == PriceTypeEnum.Single_Discount)
                        {
                            //减价
                            matchRulePrice = price -branchPriceTableConfigInfo.Amount;
                        }
                        // 调整折扣
                        else if (branchPriceTableConfigInfo.PriceType == PriceTypeEnum.Proportional_Discount)
                        {
                            // 折扣
                            matchRulePrice = price - Math.Round(price * (branchPriceTableConfigInfo.Rate / 100), 2);
                        }
                        // Rounding is applied before CentOff, and CentOff counts cents: a 17.00
                        // candidate with CentOff 10 becomes 16.90.
                        if (matchRulePrice != null)
                        {
                            matchRulePrice = GetRoundingPriceByType(matchRulePrice.Value,branchPriceTableConfigInfo.RoundingType);
                            matchRulePrice = matchRulePrice - ((decimal)branchPriceTableConfigInfo.CentOff / 100);
                            matchRuleTotalPrices.Add(matchRulePrice.Value);
                        }
                    }
                }
                //匹配规则最大值
                var maxMatchRulePrice = matchRuleTotalPrices.Max();
                //匹配规则最小值
                var lowestMatchRulePrice = matchRuleTotalPrices.Min();
                //最大值大于报价时,进行优先进行上浮 如果主动降价,已最低价格为标准
                if (maxMatchRulePrice > price)
                {
                    // Any candidate above the original price wins, so a matching surcharge rule
                    // beats every discount: candidates 20, 27 and 16.9 for a price of 20 give 27.
                    return maxMatchRulePrice;
                }
                else
                {
                    // When no candidate is above price, the lowest one is used, floored at zero:
                    // candidates 20 and 16.9 give 16.9.
                    return lowestMatchRulePrice >0 ? lowestMatchRulePrice: 0;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex,"价格表计算异常，itemCode:{0}",itemCode);
                return price;
            }
        }
        
        public List<PriceTableConfigDTO> ListPriceTableConfigDTOs()
        {
            // Reads configs from the repository instead of the eagle HTTP endpoint that
            // ListPriceTableConfig calls, then maps them through the same DTO assembly.
            var priceTableConfigs = PriceTableConfigRepository.ListAllValidConfig();
            return transferToPriceTableConfigDTOs(priceTableConfigs);
        }
        /// <summary>
        /// 获取当前渠道价格表计算渠道
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public PriceTableChannelEnum GetPriceTableChannel(string productCode)
        {
            var channel = PriceTableChannelEnum.None;
            // A null or empty code returns None without entering the switch; matching is exact and
            // case-sensitive.
            if (!string.IsNullOrEmpty(productCode))
            {
                switch (productCode)
                {
                    //POS
                    case "ralvario-pos":
                        channel = PriceTableChannelEnum.RalvarioPOS;
                        break;
                    //KIOSK
                    case "ralvario-kiosk":
                    // Both the kiosk and the POS pad product codes are priced on the kiosk
                    // channel.
                    case "ralvario-pos_pad":
                        channel = PriceTableChannelEnum.RalvarioKiosk;
                        break;
                    //TO
                    case "ralvario-to":
                        channel = PriceTableChannelEnum.RalvarioTO;
                        break;
                    default:
                        channel = PriceTableChannelEnum.None;
                        break;
                }
            }
            return channel;
        }
    }
}
