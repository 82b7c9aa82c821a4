/*
 * Collects the outcome of one card transaction: merchant and card details, integer amounts and
 * balances, result code and text, reference numbers, nested purchase analysis data, receipt
 * entries and an HTTP status code.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Payment.Service;

namespace Ralvario.Quokka.Facade.Payment.Mx51
{
    public class LinklyTransactionResp
    {
        public string Merchant { get; set; }

        public string CardType { get; set; }

        public string CardName { get; set; }

        public string TxnType { get; set; }

        public string DateSettlement { get; set; }

        public int AmtTip { get; set; }

        /// <summary>
        /// Typed as object, so this class does not fix its shape and callers must inspect it at
        /// runtime.
        /// </summary>
        public object TxnFlags { get; set; }

        public bool BalanceReceived { get; set; }

        /// <summary>
        /// Availiable balance
        /// </summary>
        public int AvailableBalance { get; set; }

        /// <summary>
        /// Gift card balance
        /// </summary>
        public int ClearedFundsBalance { get; set; }

        /// <summary>
        /// Cash part
        /// </summary>
        public int AmtCash { get; set; }

        /// <summary>
        /// Total
        /// </summary>
        public int AmtPurchase { get; set; }

        public bool Success { get; set; }

        public string TxnRef { get; set; }

        public string ResponseCode { get; set; }

        public string Pan { get; set; }

        public string ResponseText { get; set; }

        public string Track2 { get; set; }

        public string Date { get; set; }

        public string RRN { get; set; }

        public string Catid { get; set; }

        public string Caid { get; set; }

        public int Stan { get; set; }

        /// <summary>
        /// Holds the nested SUR and AMT strings; its integer properties return 0 when those strings
        /// are null or empty.
        /// </summary>
        public LinklyPurchaseDataResp PurchaseAnalysisData { get; set; }

        public List<LinklyRespReceiptDTO> receipts { get; set; }

        /// <summary>
        /// SessionId for a single transaction, don't use.
        /// </summary>
        [Obsolete("No use")]
        public string SessionId { get; set; }

        public string TranscationId { get; set; }

        /// <summary>
        /// Uses the System.Net status enum, so a value of 200 maps to HttpStatusCode.OK.
        /// </summary>
        public HttpStatusCode httpStatusCode { get; set; }

    }
}
