/*
 * Gives callers Tyro pairing lists, reconciliation results and report text by delegating to the
 * pair and reconciliation services and mapping their entities to response types. Adding a
 * reconciliation stores it first and then runs reconciliation for that terminal's business day.
 */
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Payment
{
	public class TyroActivityFacade : EftActivityFacade
	{
        [Inject]
        public ITyroReconciliationService TyroReconciliationService { get; set; }

        /// <summary>
        /// 根据环境类型列出Tyro的配对信息
        /// </summary>
        /// <param name="eftEnvironment">环境类型</param>
        /// <returns></returns>
		public IEnumerable<TyroMachinePairSimpleResp> ListTyroPairSimpleInfo(int eftEnvironment)
		{
			// The int is cast straight to EftEnvironmentEnum, and such a cast does not check that
			// the value is defined.
			var serialNoList = EftMachinePairService.ListTyroPairSimpleInfo((Common.Enums.EftEnvironmentEnum)eftEnvironment);
			return EntityUtils.MapperList<TyroMachinePairSimpleVO, TyroMachinePairSimpleResp>(serialNoList);
		}

		public void AddTyroReconciliation(TyroReconciliation tyroReconciliation)
		{
			TyroReconciliationService.AddReconciliation(tyroReconciliation);
			// TerminalBusinessDay is parsed with DateTime.Parse under the current culture. A value
			// that cannot be parsed throws after the record has already been added.
			TyroReconciliationService.ExcuteReconcil(DateTime.Parse(tyroReconciliation.TerminalBusinessDay), tyroReconciliation.MerID, tyroReconciliation.TerminalID);
		}

		public IEnumerable<TyroReconcilTransactionDTO> ListTyroReconcilReport(DateTime reconcilDate, int merId, int terminalId)
		{
			var dtoList = TyroReconciliationService.ListTransactions(reconcilDate, merId, terminalId);
			return EntityUtils.MapperList<TyroReconcilTransaction, TyroReconcilTransactionDTO>(dtoList);
		}

        public string GetTyroReport(DateTime reconcilDate, int merId, int terminalId,string reportType)
        {
            var tyroReport = TyroReconciliationService.GetByDate(reconcilDate,merId,terminalId,reportType);
            if (tyroReport != null&&!string.IsNullOrWhiteSpace(tyroReport.ReportData))
            {
                // Strips Tyro layout markers so the report reads as plain text: NEW_LINE becomes a
                // space and the other markers vanish. FORM_FEED: is removed before FORM_FEED so
                // that its colon goes too. For example, "MEDIUM_CENTRED:TOTALNEW_LINE" becomes
                // "TOTAL ".
                return tyroReport.ReportData.Replace("MEDIUM_CENTRED:", "").Replace("MEDIUM:", "").Replace("MEDIUM_RIGHT:", "").Replace("MEDIUM_LEFT:", "").Replace("FORM_FEED:", "").Replace("NEW_LINE", " ").Replace("FORM_FEED", "").Replace("LARGE_CENTRED:", "").Replace("MEDIUM_BOLD:", "").Replace("SMALL:", "");
            }
            // A missing or blank report yields an empty string, never null.
            return "";
        }

        public void AddReport(TyroReport tyroReport)
        {
            TyroReconciliationService.AddReport(tyroReport);
        }
    }
}
