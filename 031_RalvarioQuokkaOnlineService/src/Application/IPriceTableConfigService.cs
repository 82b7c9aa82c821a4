/*
 * Declares loading of price-table rules, conversion of stored entities to DTOs, mapping of product
 * codes to channels, and computation of a final item price from those DTOs.
 */
namespace Ralvario.Quokka.Online.Service.Application;

using Ralvario.Quokka.Online.Service.Dommain.PriceTable;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Enums;
using System.Collections.Generic;

/// <summary>
/// 价格表规则
/// </summary>
public interface IPriceTableConfigService
{
    /// <summary>
    /// 价格表列表
    /// </summary>
    List<PriceTableConfigDTO> ListPriceTableConfig();

    List<PriceTableConfigDTO> transferToPriceTableConfigDTOs(IEnumerable<PriceTableConfig> priceTableConfigs);

    /// <summary>
    /// Returns one price, chosen between the input price and the result of every rule that matches
    /// the item, item type and channel.
    /// </summary>
    decimal GetPrice(string itemCode, List<PriceTableConfigDTO> branchPriceTableConfigInfoList,
        PriceTableConfigItemTypeEnum itemTypeEnum, PriceTableChannelEnum channel, decimal price, decimal referencePrice);

    List<PriceTableConfigDTO> ListPriceTableConfigDTOs();

    PriceTableChannelEnum GetPriceTableChannel(string productCode);
}
