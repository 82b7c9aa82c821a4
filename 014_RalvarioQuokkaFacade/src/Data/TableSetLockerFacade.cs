/*
 * Manages two separate locks on table records: a staff lock held under a locker name, and a
 * ralvario-to lock held under a machine id. The staff-lock methods read the table through the
 * table service, check who holds it, and then pass the call to the service, reporting the outcome
 * as a BooleanResult. The ralvario-to methods change tables inside a unit of work and throw a
 * MessageException on the first failure. When the local licence has any online-order or
 * qrcode-order count, they also send a TableLock request to the online setting service for each
 * affected table.
 */
using Ninject;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Commands;

namespace Ralvario.Quokka.Facade.Data;

/// <summary>
/// Coordinates staff table locks and the separate ralvario-to lock, forwarding the latter to the
/// online ordering channel when an online or QR ordering licence exists.
/// </summary>
public class TableSetLockerFacade
{
    [Inject]
    public ITableSetService TableSetService { get; set; }
    
    [Inject]
    public OrderQueryFacade OrderQueryFacade { get; set; }
    
    [Inject]
    public IOnlineSettingService OnlineSettingService { get; set; }

    [Inject]
    public IOrganizationSettingService OrganizationSettingService { get; set; }
    
    /// <summary>
    /// Every lock held under this locker name is released before the table is checked, so the
    /// caller's earlier locks are gone even when this lock is refused.
    /// </summary>
    public BooleanResult LockTableSet(string tableNo, string tableLockerName)
    {
        // 释放已延时的桌台锁定状态
        TableSetService.ReleaseTableSetsByMachine(tableLockerName);
        var tableSet = TableSetService.GetById(tableNo);

        if (tableSet == null)
        {
            // A table number with no record counts as success, and nothing is locked.
            return BooleanResult.Value(true);
        }

        //已经锁定
        if (!string.IsNullOrWhiteSpace(tableSet.TableLockerName)
            && tableSet.TableLockerName != tableLockerName)
        {
            // A lock held by a different name fails, with a message naming the table and its
            // current holder; a lock held by the same name falls through and is taken again.
            return BooleanResult.Value(false,
                QuokkaMessage.GetMessage(QuokkaMessageType.TABLE_LOCK_EXIST, tableNo, tableSet.TableLockerName));
        }

        return BooleanResult.Value(TableSetService.LockTableSet(tableNo, tableLockerName));
    }
    
    public BooleanResult ReleaseTableSet(string tableNo, string tableLockerName, bool forceRelease)
    {
        var tableSet = TableSetService.GetById(tableNo);

        if (tableSet == null)
        {
            return BooleanResult.Value(true);
        }
        
        // If the table is held by "POS2" and the caller is "POS1" without force, the result is
        // still true, carrying the lock-exists message, and nothing is released.
        if (tableSet.TableLockerName != tableLockerName && !forceRelease)
        {
            return BooleanResult.Value(true,QuokkaMessage.GetMessage(QuokkaMessageType.TABLE_LOCK_EXIST, tableNo, tableSet.TableLockerName));
        }

        // Reaching this point means the names match or force is set; both values go to the
        // service, which does the release.
        return BooleanResult.Value(TableSetService.ReleaseTableSet(tableNo, tableLockerName, forceRelease));
    }

    public BooleanResult ReleaseTableSetsByMachine(string tableLockerName)
    {
        return BooleanResult.Value(TableSetService.ReleaseTableSetsByMachine(tableLockerName));
    }
    
    #region ziito档位
        
    /// <summary>
    /// The result is always true; any failure surfaces as an exception. For a request with tables
    /// A, B and C where B already has a ralvario-to lock, A and C are updated and notified and B
    /// keeps its holder.
    /// </summary>
    public bool LockRalvarioTOTableSet(RalvarioTOLockTableReq tableReq)
    {
        var localTime = DateUtils.LocalTime;
        var license = OrganizationSettingService.GetLocalLicenseSetting();
        var lockedTable = new List<RalvarioTOLockTableItemReq>();

        using (var unitOfWork = new UnitOfWork())
        {
            foreach (var tableInfo in tableReq.Tables)
            {
                var tableSet = TableSetService.GetById(tableInfo.TableNo);
                // An unknown table throws out of the using block before Complete, which stops the
                // whole request, and no online notification is sent.
                if (tableSet == null)
                {
                    throw new MessageException(QuokkaMessageType.TABLE_NOT_EXISTS, tableInfo.TableNo);
                }

                // A table that already has a ralvario-to lock is skipped silently, keeping the
                // existing holder and not adding it to the notified list.
                if (string.IsNullOrEmpty(tableSet.RalvarioTOTableLockName))
                {
                    // Under the ralvario-to product a table without an open tablet order is not
                    // locked.
                    if (RequestContext.ProductCode == "ralvario-to" &&
                         string.IsNullOrEmpty(OrderQueryFacade.GetTabletOrderNo(tableInfo.TableNo)))
                    {
                        continue;
                    }
                    
                    tableSet.RalvarioTOTableLockName = tableReq.MachineId;
                    tableSet.LockUpdateTime = localTime;
                    var result = TableSetService.UpdateById(tableSet, tableSet.TableNo);
                
                    // A failed update also throws before Complete, and tables earlier in the loop
                    // are not notified.
                    if (!result.Result)
                    {
                        throw new MessageException(QuokkaMessageType.LOCK_TABLE_FAIL, "");
                    }
                    
                    lockedTable.Add(tableInfo);
                }
            }
            
            // Complete is reached only after every table in the request has passed.
            unitOfWork.Complete();
        }
        
        // Only tables newly locked by this call are sent to the online channel, and only after the
        // unit of work has completed.
        if (lockedTable.Count > 0)
        {
            if (license.GetLicenseCount("online-order") > 0 || license.GetLicenseCount("qrcode-order") > 0)
            {
                foreach (var tableNo in lockedTable)
                {
                    var onlineReq = new TableLockReq();
                    onlineReq.tableNo = tableNo.TableNo;
                    onlineReq.ralvarioToTableLockName = tableReq.MachineId;
                    // The local time is sent with a space before the millisecond field, not a dot.
                    onlineReq.tableLocalTime = localTime.ToString("yyyy-MM-dd HH:mm:ss fff");
                    onlineReq.operateBy = "system";
                    OnlineSettingService.TableLock(onlineReq);
                }
            }
        }
        
        return true;
    }

    /// <summary>
    /// Unlike locking, each table's online release is sent inside the loop right after that table's
    /// own release. A later failure throws, and nothing here reverses the notifications already
    /// sent. Tables are not checked for existence first, and an empty list returns true.
    /// </summary>
    public bool ReleaseRalvarioTOTableSet(IList<RalvarioTOReleaseTableReq> tableReq)
    {
        var localTime = DateUtils.LocalTime;
        var license = OrganizationSettingService.GetLocalLicenseSetting()!;
        
        using (var unitOfWork = new UnitOfWork())
        {
            foreach (var tableInfo in tableReq)
            {
                if (!TableSetService.ReleaseRalvarioTOTableSet(tableInfo.TableNo))
                {
                    throw new MessageException(QuokkaMessageType.RELEASE_TABLE_FAIL, "");
                }

                // An empty lock name in the online request stands for release.
                if (license.GetLicenseCount("online-order") > 0 || license.GetLicenseCount("qrcode-order") > 0)
                {
                    var onlineReq = new TableLockReq();
                    onlineReq.tableNo = tableInfo.TableNo;
                    onlineReq.ralvarioToTableLockName = "";
                    onlineReq.tableLocalTime = localTime.ToString("yyyy-MM-dd HH:mm:ss fff");
                    onlineReq.operateBy = "system";
                    OnlineSettingService.TableLock(onlineReq);
                }
            }

            unitOfWork.Complete();
        }
        
        return true;
    }

    /// <summary>
    /// Returns the record's RalvarioTOTableLocked value, a property separate from the
    /// RalvarioTOTableLockName field that the lock methods write.
    /// </summary>
    public bool CheckRalvarioTOTableLocked(string tableNo)
    {
        return TableSetService.GetById(tableNo).RalvarioTOTableLocked;
    }

    #endregion
}
