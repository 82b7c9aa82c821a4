/*
 * Repository contracts used by TyroReconciliationService: one for imported reconciliation headers
 * and one for their per-transaction rows. Both are queried by a terminal business day string, a
 * merchant ID and a terminal ID.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain.Entity;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Payment.Service.Domain
{   
    #region TyroReconciliationRepository
    public interface ITyroReconciliationRepository : IBaseRepository<TyroReconciliation>
    {
        /// <summary>
        /// AddReconciliation calls this to find the headers it deletes before storing a new import
        /// for the same key.
        /// </summary>
        IEnumerable<TyroReconciliation> ListByDate(string terminalBusinessDay, int merId, int terminalID);
    }
    #endregion
    #region TyroReconcilTransactionRepository
    /// <summary>
    /// ExcuteReconcil calls UpdateReconcilResult once for each classified transaction to save its
    /// result.
    /// </summary>
    public interface ITyroReconcilTransactionRepository : IBaseRepository<TyroReconcilTransaction>
    {
        /// <summary>
        /// 查询指定日期的流水
        /// </summary>
        /// <param name="terminalBusinessDay"></param>
        /// <param name="merId"></param>
        /// <param name="terminalID"></param>
        /// <returns></returns>
        IEnumerable<TyroReconcilTransaction> ListReconcilTransactions(string terminalBusinessDay, int merId, int terminalID);
        /// <summary>
        /// 更新为对账状态
        /// </summary>
        /// <param name="transaction"></param>
        void UpdateReconcilResult(TyroReconcilTransaction transaction);
    }
    #endregion
}
