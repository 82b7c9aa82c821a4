/*
 * Reconciles Tyro terminal settlement data against the program's own EFT payment records.
 * AddReconciliation stores an imported reconciliation and its transactions for one business day,
 * merchant and terminal, and removes any earlier import for the same key first. ExcuteReconcil
 * then reads those transactions back through ListTransactions, matches each one to a
 * ChannelPaymentActivity by merchant reference, and writes a result code for each transaction.
 * AddReport and GetByDate store and fetch one report per report code and type; the code comes from
 * TyroReport.BuildCode over date, merchant and terminal. AddReconciliation must run before
 * ExcuteReconcil for a day, or that day has nothing to classify.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Infrastructure.Common.DDD;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using System.Linq;
using Ralvario.Quokka.Payment.Service.Domain.Entity;

namespace Ralvario.Quokka.Payment.Service.Application
{
    public interface ITyroReconciliationService
    {
        void AddReconciliation(TyroReconciliation tyroReconciliation);
        void ExcuteReconcil(DateTime reconcilDate, int merId, int terminalId);
        IEnumerable<TyroReconcilTransaction> ListTransactions(DateTime reconcilDate, int merId, int terminalId);
        void AddReport(TyroReport tyroReport);
        TyroReport GetByDate(DateTime reconcilDate, int merId, int terminalId, string reportType);
    }

    public class TyroReconciliationService : ITyroReconciliationService
    {
        /// <summary>
        /// These repositories are filled by Ninject property injection, so they stay null if the
        /// service is created with new instead of through the kernel.
        /// </summary>
        [Inject]
        public ITyroReconciliationRepository TyroReconciliationRepository { get; set; }
        [Inject]
        public ITyroReconcilTransactionRepository TyroReconcilTransactionRepository { get; set; }
        [Inject]
        public IChannelPaymentRecordRepository ChannelPaymentRecordRepository { get; set; }

        [Inject]
        public ITyroReportRepository TyroReportRepository { get; set; }
        #region TyroReconciliation
        public void AddReconciliation(TyroReconciliation tyroReconciliation)
        {
            // Deletions and inserts share one UnitOfWork, ended by Complete. A re-import for the
            // same day, merchant and terminal therefore replaces the earlier rows instead of
            // adding to them.
            using (var uow = new UnitOfWork())
            {
                //remve old reconcilTrans 
                var oldTransactions = TyroReconcilTransactionRepository.ListReconcilTransactions(tyroReconciliation.TerminalBusinessDay, tyroReconciliation.MerID, tyroReconciliation.TerminalID);
                // Old transactions are deleted by their BuzId strings. The null and empty checks
                // skip the RemoveByIds call when nothing was imported before.
                if (oldTransactions != null && oldTransactions.Count() > 0)
                {
                    TyroReconcilTransactionRepository.RemoveByIds(oldTransactions.Select(x => x.BuzId.ToString()));
                }

                // Earlier reconciliation headers for the same key are removed the same way, after
                // their transactions.
                var oldReconciliation = TyroReconciliationRepository.ListByDate(tyroReconciliation.TerminalBusinessDay, tyroReconciliation.MerID, tyroReconciliation.TerminalID);
                if (oldReconciliation != null && oldReconciliation.Count() > 0)
                {
                    TyroReconciliationRepository.RemoveByIds(oldReconciliation.Select(x => x.BuzId.ToString()));
                }

                tyroReconciliation.CreateAt = DateUtils.LocalTime;
                TyroReconciliationRepository.Add(tyroReconciliation);

                // Each transaction is stamped with the header's business day, merchant and
                // terminal, which are the keys ListReconcilTransactions filters on.
                // ListTransactions later passes the day as a yyyy-MM-dd string. A null
                // Transactions list stores the header alone.
                if (tyroReconciliation.Transactions != null)
                {
                    foreach (var trans in tyroReconciliation.Transactions)
                    {
                        trans.CreateAt = DateUtils.LocalTime;
                        trans.UpdateAt = DateUtils.LocalTime;
                        trans.TerminalBusinessDay = tyroReconciliation.TerminalBusinessDay;
                        trans.MerId = tyroReconciliation.MerID;
                        trans.TerminalID = tyroReconciliation.TerminalID;
                        TyroReconcilTransactionRepository.Add(trans);
                    }
                }
                uow.Complete();
            }
        }
        #endregion
        /// <summary>
        /// Loads EFT payment activities from midnight of the reconcil date to the next midnight,
        /// plus the stored Tyro transactions for that day, merchant and terminal. It classifies
        /// every transaction in memory first and writes all the results afterwards in a second
        /// step.
        /// </summary>
        public void ExcuteReconcil(DateTime reconcilDate, int merId, int terminalId)
        {
            var epmActivities = ChannelPaymentRecordRepository.ListEFTPaymentActivity(reconcilDate.Date, reconcilDate.Date.AddDays(1));
            var transations = ListTransactions(reconcilDate, merId, terminalId);
            foreach (var transaction in transations)
            {
                // A transaction matches the first activity whose BuzId, as a string, equals its
                // MerchantReference. If no activity matches, the result is NotExist.
                var corresPActivity = epmActivities.FirstOrDefault(x => x.BuzId.ToString() == transaction.MerchantReference);
                if (corresPActivity == null)
                {
                    transaction.ReconcilResult = Domain.Enums.ReconcilResultEnum.NotExist;
                }
                else if (transaction.Amount == corresPActivity.Amount || transaction.Amount == corresPActivity.RealAmount)
                {
                    // A Tyro amount equal to either the activity's Amount or its RealAmount counts
                    // as OK.
                    transaction.ReconcilResult = Domain.Enums.ReconcilResultEnum.OK;
                }
                else if (Math.Abs(transaction.Amount - corresPActivity.Amount - corresPActivity.Tips) == corresPActivity.Surcharge)
                {
                    // The result is SurchargeDiff when the gap left after Amount and Tips equals
                    // the Surcharge in absolute size. With Amount 100, Tips 2 and Surcharge 5, a
                    // Tyro amount of 107 gives |107 - 100 - 2| = 5, and a Tyro amount of 97
                    // matches as well.
                    transaction.ReconcilResult = Domain.Enums.ReconcilResultEnum.SurchargeDiff;
                    // The note records only the Tyro amount minus Amount and leaves out Tips, so
                    // the 107 example notes a difference of 7, not 5.
                    transaction.ReconcilNote = $"diff:{(transaction.Amount - corresPActivity.Amount).ToString()}";
                }
                else
                {
                    // Any other amount is TotalDiff.
                    transaction.ReconcilResult = Domain.Enums.ReconcilResultEnum.TotalDiff;
                }
                // UpdateAt is set for every transaction, whether it matched or not.
                transaction.UpdateAt = DateUtils.LocalTime;
            }
            // Results are saved one transaction at a time through UpdateReconcilResult, inside a
            // single UnitOfWork, once all classification is finished.
            using (var uow = new UnitOfWork())
            {
                foreach (var trans in transations)
                {
                    TyroReconcilTransactionRepository.UpdateReconcilResult(trans);
                }
                uow.Complete();
            }
        }
        public IEnumerable<TyroReconcilTransaction> ListTransactions(DateTime reconcilDate, int merId, int terminalId)
        {
            // The day is formatted as yyyy-MM-dd, so any time of day in reconcilDate is ignored.
            return TyroReconcilTransactionRepository.ListReconcilTransactions(reconcilDate.ToString("yyyy-MM-dd"), merId, terminalId);
        }

        #region  Tyro Report
        public void AddReport(TyroReport tyroReport)
        {
            using (var uow = new UnitOfWork())
            {
                tyroReport.CreateAt = DateUtils.LocalTime;
                // The report code is rebuilt from ReconcilDate, merchant and terminal, replacing
                // any code the caller set. The existing report with the same code and ReportType
                // is removed first, so each code and type pair keeps one row.
                tyroReport.ReportCode = TyroReport.BuildCode(tyroReport.ReconcilDate, tyroReport.MerID, tyroReport.TerminalID);
                TyroReportRepository.RemoveById(tyroReport.ReportCode, tyroReport.ReportType);
                TyroReportRepository.Add(tyroReport);
                uow.Complete();
            }
        }

        public TyroReport GetByDate(DateTime reconcilDate, int merId, int terminalId, string reportType)
        {
            // The date is formatted as yyyyMMdd, unlike the yyyy-MM-dd used for transactions. A
            // report is found only if the code AddReport built from its ReconcilDate matches this
            // one.
            string reportCode = TyroReport.BuildCode(reconcilDate.Date.ToString("yyyyMMdd"), merId, terminalId);
            return TyroReportRepository.GetById(reportCode, reportType);
        }
        #endregion
    }
}
