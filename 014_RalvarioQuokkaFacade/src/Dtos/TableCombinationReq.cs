/*
 * Lists the tables to combine into one group order, with an optional group status. A null status
 * means no status was given.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos;

public class TableCombinationReq
{
    /// <summary>
    /// 桌位编码
    /// </summary>
    public List<string> TableNoList { get; set; }

    /// <summary>
    /// 当前合单桌台编码集合对应的合单团组状态
    /// </summary>
    public TeamsOrderStatusEnum? status { get; set; }
}
