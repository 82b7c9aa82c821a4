using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository
{
    /// <summary>
    /// Repository for tables, covering lookup by number, page, machine and team, locking, status
    /// and layout.
    /// </summary>
    public interface ITableSetRepository : IBaseRepository<TableSet>
    {
        /// <summary>
        /// 根据台位编号，获取台位信息。
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        TableSet GetTableSetByTableNo(string tableNo);

        /// <summary>
        /// 获取机器上锁定的台位清单
        /// </summary>
        /// <param name="tableLockerName"></param>
        /// <returns></returns>
        IEnumerable<TableSet> ListTableSetsByMachine(string tableLockerName);

        /// <summary>
        /// 获取一个页面下的台位清单。
        /// </summary>
        /// <param name="pageFlag"></param>
        /// <returns></returns>
        IEnumerable<TableSet> ListTableSetsByPageNo(string pageFlag);

        /// <summary>
        /// 锁定指定台位状态。
        /// </summary>
        /// <param name="tableNo"></param>
        /// <param name="tableLockerName"></param>
        /// <returns></returns>
        bool LockTableSet(string tableNo, string tableLockerName);

        /// <summary>
        /// Locks several tables for one locker name and returns whether this succeeded.
        /// </summary>
        bool LockTableSets(IEnumerable<string> tableNos, string tableLockerName);

        /// <summary>
        /// 更新台位状态。
        /// </summary>
        /// <param name="tableNo"></param>
        /// <param name="tableStatus"></param>
        /// <param name="isNewOrder"></param>
        /// <returns></returns>
        bool UpdateTableStatus(string tableNo, TableStatusEnum tableStatus, bool isNewOrder);

        /// <summary>
        /// 更新台位所在的页面。
        /// </summary>
        /// <param name="tableNos"></param>
        /// <param name="newPageNo"></param>
        void UpdatePageFlag(IEnumerable<string> tableNos, string newPageNo);

        /// <summary>
        /// Writes the position data for each layout given.
        /// </summary>
        void UpdateTableLayouts(IList<TableLayout> tableLayouts);

        /// <summary>
        /// Updates the appearance settings of tables.
        /// </summary>
        void UpdateTableAspect(TableAspect tableAspect);

        /// <summary>
        /// Lists the tables that belong to one team number.
        /// </summary>
        IEnumerable<TableSet> ListTableSetByTeamNo(string teamNo);

        #region
        /// <summary>
        /// Replaces all stored tables with the given list.
        /// </summary>
        void replaceAll(List<TableSet> tableSets);
        #endregion
    }
}
