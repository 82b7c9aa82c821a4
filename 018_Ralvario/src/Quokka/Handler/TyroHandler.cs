/*
 * Receives Tyro EFTPOS callbacks and reconciliation queries and hands them to TyroActivityFacade,
 * QRPaymentFacade or PrintFacade. The receipt, completion and pairing callbacks pass the request
 * on and answer true. ReportCallback turns an XML detail report into a TyroReconciliation with its
 * transactions, or stores a txt report as raw text. The reporting methods parse the reconciliation
 * date from an eight-digit year-month-day string before querying stored data, and PrintReport
 * prints only when the report has text.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Payment.Mx51;    
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Payment.Service.Domain;
using System.Xml.Linq;
using Ralvario.Quokka.Payment.Service.Domain.Entity;    
using Ralvario.Quokka.Common.Config;    
namespace Ralvario.Quokka.Handler
{
    public class TyroHandler : IRequestHandler
    {
        [Inject]
        public TyroActivityFacade TyroActivityFacade { get; set; }

        [Inject]
        public QRPaymentFacade RoyalPaymentFacade { get; set; }

        [Inject]
        public PrintFacade PrintFacade { get; set; }

        /// <summary>
        /// Refunds go through the QR payment facade, which is exposed here under the
        /// RoyalPaymentFacade name.
        /// </summary>
        public RespMessage<EftRefundResp> TryRefund(EftRefundReq req)
        {
            return RespMessage<EftRefundResp>.Success(RoyalPaymentFacade.TryRefund(req));
        }

        /// <summary>
        /// Tyro 商户联打印完成
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public RespMessage<bool> ReceiptCallback(EftMerReceiptReq req)
        {
            // Returns true unconditionally once the facade call returns.
            TyroActivityFacade.AddEftMerReceipt(req);

            return RespMessage<bool>.Success(true);
        }
        /// <summary>
        /// 交易完成
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage CompleteCallback(EftTransactionActiveReq req)
        {
            // Overwrites whatever EFTPOS type the caller sent, so the facade always records this
            // completion as Tyro.
            req.EFTPOSType = EFTPOSTypeEnum.Tyro;
            TyroActivityFacade.TransactionComplete(req);

            return ResponseMessage.BoolMessage(true);
        }

        /// <summary>
        /// 配对Oten成功
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage PairCallback(EftPairReq req)
        {

            TyroActivityFacade.PairCompleted(req);

            return ResponseMessage.BoolMessage(true);
        }

        public ResponseMessage ReportCallback(TyroReportReq req)
        {
            // An unsuccessful report is ignored but still answered with true.
            if(req.IsSuccess())
            {
                // Type and Format are both compared case-insensitively, as in the txt branch below.
                if(req.Type.ToLower() == "detail" && req.Format.ToLower() == "xml")
                {
                    // The report string is encoded to UTF-8 bytes and read back through a stream
                    // to load the XML; Data must be non-null, well-formed XML or loading throws.
                    var xmlDoc = XDocument.Load(new System.IO.StreamReader(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(req.Data))));
                    TyroReconciliation tyroReconciliation = new TyroReconciliation();
                    tyroReconciliation.MerID = req.MerID;
                    tyroReconciliation.TerminalID = req.TerminalID;
                    // Each attribute read here must exist, because XElement.Attribute returns null
                    // for a missing one and .Value then throws.
                    tyroReconciliation.TerminalBusinessDay = xmlDoc.Root.Attribute("terminal-business-day").Value;
                    // decimal.Parse uses the current culture, so the total must match its number
                    // format, for example "12.50" where the decimal separator is a point.
                    tyroReconciliation.Total = decimal.Parse(xmlDoc.Root.Attribute("total").Value);
                    var transactions = xmlDoc.Descendants("transaction").Select(transaction =>
                    {
                        return new TyroReconcilTransaction
                        {
                            Amount = decimal.Parse(transaction.Attribute("amount").Value),
                            CardType = transaction.Attribute("card-type").Value,
                            MerchantReference = transaction.Attribute("merchant-reference").Value,
                            LocalDateTime = transaction.Attribute("transaction-local-date-time").Value,
                            TransType = transaction.Attribute("type").Value,
                            TyroReference = transaction.Attribute("tyro-reference").Value,
                        };
                    });
                    // ToList runs the lazy Select, so a missing or unparsable transaction
                    // attribute throws here, before anything is saved.
                    tyroReconciliation.Transactions = transactions.ToList();

                    TyroActivityFacade.AddTyroReconciliation(tyroReconciliation);
                }

                // Checked independently of the XML branch: a report of any type in txt format with
                // non-blank data is stored as raw text, with its type, format, result and the
                // current local time.
                if(req.Format.ToLower() == "txt")
                {
                    var data = req.Data;
                    if(!string.IsNullOrWhiteSpace(data))
                    {
                        TyroReport tyroReport = new TyroReport
                        {
                            MerID = req.MerID,
                            TerminalID = req.TerminalID,
                            ReconcilDate = req.ReconcilDate,
                            ReportData = data,
                            ReportFormat = req.Format,
                            ReportType = req.Type,
                            Result = req.Result,
                            CreateAt = DateUtils.LocalTime,
                        };
                        TyroActivityFacade.AddReport(tyroReport);
                    }
                }

               
            }
            return ResponseMessage.BoolMessage(true);
        }

        public RespMessage<IEnumerable<TyroReconcilTransactionDTO>> ListTyroReconcilReport(string reconcilDate, int merId, int terminalId)
        {
            var dateFormats = "yyyyMMdd";
            // reconcilDate must be exactly eight digits, year then month then day, or ParseExact
            // throws FormatException.
            DateTime date = DateTime.ParseExact(reconcilDate, dateFormats, new CultureInfo("en-us"));

            return RespMessage<IEnumerable<TyroReconcilTransactionDTO>>.Success(TyroActivityFacade.ListTyroReconcilReport(date, merId, terminalId));
        }

        public RespMessage<string> GetTyroReport(string reconcilDate, int merId, int terminalId, string reportType)
        {
            var dateFormats = "yyyyMMdd";
            DateTime date = DateTime.ParseExact(reconcilDate, dateFormats, new CultureInfo("en-us"));
            return RespMessage<string>.Success(TyroActivityFacade.GetTyroReport(date, merId, terminalId, reportType));
        }

        public ResponseMessage PrintReport(string machineId, string reconcilDate, int merId, int terminalId, string reportType)
        {
            var dateFormats = "yyyyMMdd";
            DateTime date = DateTime.ParseExact(reconcilDate, dateFormats, new CultureInfo("en-us"));
            // This is the same lookup as GetTyroReport; a null or blank report prints nothing and
            // returns false.
            var reportText = TyroActivityFacade.GetTyroReport(date, merId, terminalId, reportType);
            if(!string.IsNullOrWhiteSpace(reportText))
            {
                PrintFacade.PrintText(machineId, reportText);
                return ResponseMessage.BoolMessage(true);
            }

            return ResponseMessage.BoolMessage(false);
        }

        public RespMessage<TyroMachinePairResp> GetTyroMachine(string machineID, int seq)
        {
            // The as cast gives null if the facade returns another type, and that null is still
            // sent as a success.
            return RespMessage<TyroMachinePairResp>.Success(TyroActivityFacade.GetMachinePairResp(machineID, seq) as TyroMachinePairResp);
        }

        public RespMessage<IEnumerable<TyroMachinePairSimpleResp>> ListTyroMachinePairs(int eftEnvironment)
        {
            return RespMessage<IEnumerable<TyroMachinePairSimpleResp>>.Success(TyroActivityFacade.ListTyroPairSimpleInfo(eftEnvironment));
        }
    }
}
