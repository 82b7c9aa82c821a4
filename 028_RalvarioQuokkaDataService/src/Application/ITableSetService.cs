/*
 * Declares table-set operations: lookup by table number, locking and releasing a table by locker
 * name, status updates, bulk layout and aspect saves, page renumbering, and handling of combined
 * tables that share a team number.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

public    interface  ITableSetService : IBaseService<TableSet>
{
    TableSet? GetTableSetByTableNo(string tableNo);

    bool LockTableSet(string tableNo, string tableLockerName);
    bool ReleaseTableSet(string tableNo, string tableLockerName, bool forceRelease);

    /// <summary>
    /// Releases by locker name alone, covering the tables held under that name rather than a single
    /// table number.
    /// </summary>
    bool ReleaseTableSetsByMachine(string tableLockerName);

    /// <summary>
    /// 2024-08-26尝试加入：餐桌状态的变更：自动更新；现金堂食的状态的流转
    /// </summary>
    /// <param name="tableNo"></param>
    /// <param name="tableStatus"></param>
    /// <param name="isNewOrder"></param>
    /// <returns></returns>
    bool UpdateTableStatus(string tableNo, TableStatusEnum tableStatus,
        bool isNewOrder);

    /// <summary>
    /// 2024-09-19 尝试批量保存布局
    /// </summary>
    /// <param name="tableLayouts"></param>
    void UpdateTableLayouts(IList<TableLayout> tableLayouts);

    /// <summary>
    /// 2024-09-19批量保存表面布局
    /// </summary>
    /// <param name="tableAspects"></param>
    void BatchSaveTableAspect(IList<TableAspect> tableAspects);

    void UpdatePageFlag(string pageNo, string newPageNo);

    bool ReleaseRalvarioTOTableSet(string tableNo);

    bool CheckInitialData();

    IEnumerable<TableSet> ListTableSetByTeamNo(string teamNo);

    /// <summary>
    /// Combined tables share a TeamNo, so ListTableSetByTeamNo returns a group's tables and
    /// ReleaseCombinTables takes that team number to release the group.
    /// </summary>
    bool ReleaseCombinTables(string teamNo);
}
