using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl;

/// <summary>
/// Tables: staff locks by locker name, the ralvario-to lock, status, layout and combined groups.
/// Table state changes all the time, so nothing here is cached.
/// </summary>
public class TableSetService : BaseService<TableSet, ITableSetRepository>, ITableSetService
{
    public TableSet GetTableSetByTableNo(string tableNo)
    {
        return GetRepository().GetTableSetByTableNo(tableNo);
    }

    public bool LockTableSet(string tableNo, string tableLockerName)
    {
        return GetRepository().LockTableSet(tableNo, tableLockerName);
    }

    /// <summary>
    /// A missing table counts as released; a lock held under another name is kept unless forced.
    /// </summary>
    public bool ReleaseTableSet(string tableNo, string tableLockerName, bool forceRelease)
    {
        var tableSet = GetById(tableNo);
        if (tableSet == null)
        {
            return true;
        }
        if (!forceRelease && tableSet.TableLockerName != tableLockerName)
        {
            return false;
        }
        return GetRepository().LockTableSet(tableNo, null);
    }

    /// <summary>
    /// A machine holds one table at a time, so its earlier locks are freed before it locks anew.
    /// </summary>
    public bool ReleaseTableSetsByMachine(string tableLockerName)
    {
        if (string.IsNullOrWhiteSpace(tableLockerName))
        {
            return true;
        }
        var repository = GetRepository();
        var tableNos = repository.ListTableSetsByMachine(tableLockerName).Select(x => x.TableNo).ToList();
        if (tableNos.Count == 0)
        {
            return true;
        }
        return repository.LockTableSets(tableNos, null);
    }

    public bool UpdateTableStatus(string tableNo, TableStatusEnum tableStatus, bool isNewOrder)
    {
        return GetRepository().UpdateTableStatus(tableNo, tableStatus, isNewOrder);
    }

    public void UpdateTableLayouts(IList<TableLayout> tableLayouts)
    {
        GetRepository().UpdateTableLayouts(tableLayouts);
    }

    public void BatchSaveTableAspect(IList<TableAspect> tableAspects)
    {
        using (var unitOfWork = new UnitOfWork())
        {
            var repository = GetRepository();
            foreach (var tableAspect in tableAspects)
            {
                repository.UpdateTableAspect(tableAspect);
            }
            unitOfWork.Complete();
        }
    }

    public void UpdatePageFlag(string pageNo, string newPageNo)
    {
        var repository = GetRepository();
        var tableNos = repository.ListTableSetsByPageNo(pageNo).Select(x => x.TableNo).ToList();
        if (tableNos.Count > 0)
        {
            repository.UpdatePageFlag(tableNos, newPageNo);
        }
    }

    /// <summary>
    /// Clears the ralvario-to lock and stamps the time of the change; false for an unknown table.
    /// </summary>
    public bool ReleaseRalvarioTOTableSet(string tableNo)
    {
        var tableSet = GetById(tableNo);
        if (tableSet == null)
        {
            return false;
        }
        tableSet.RalvarioTOTableLockName = string.Empty;
        tableSet.LockUpdateTime = DateUtils.LocalTime;
        return UpdateById(tableSet, tableSet.TableNo).Result;
    }

    /// <summary>
    /// Seeds one row of tables on the first page only when no table exists; returns whether it
    /// seeded.
    /// </summary>
    public bool CheckInitialData()
    {
        var list = ListAll(false);
        if (list == null || list.Count() == 0)
        {
            for (int i = 1; i <= 6; i++)
            {
                Add(new TableSet
                {
                    TableNo = i.ToString(),
                    Description = i.ToString(),
                    Seats = 4,
                    Status = TableStatusEnum.Ready,
                    PropertyFlag = true,
                    PageFlag = 1,
                    ButtonShape = ButtonShapeEnum.Rectangle,
                    ButtonWidth = 140,
                    ButtonHeight = 100,
                    ButtonX = 20 + (i - 1) * 160,
                    ButtonY = 20
                });
            }
            return true;
        }
        return false;
    }

    public IEnumerable<TableSet> ListTableSetByTeamNo(string teamNo)
    {
        return GetRepository().ListTableSetByTeamNo(teamNo);
    }

    /// <summary>
    /// Splits the group: every table leaves the team, stamped with the time of the split.
    /// </summary>
    public bool ReleaseCombinTables(string teamNo)
    {
        if (string.IsNullOrEmpty(teamNo))
        {
            return true;
        }
        using (var unitOfWork = new UnitOfWork())
        {
            foreach (var tableSet in ListTableSetByTeamNo(teamNo).ToList())
            {
                tableSet.TeamNo = string.Empty;
                tableSet.TeamLocalTime = DateTime.Now;
                UpdateById(tableSet, tableSet.TableNo);
            }
            unitOfWork.Complete();
        }
        return true;
    }
}
