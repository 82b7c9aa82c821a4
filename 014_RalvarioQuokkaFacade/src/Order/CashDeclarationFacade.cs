/*
 * Keeps each machine's cash declarations as an alternating run of opening and closing records.
 * AddCashDeclaration checks the machine's latest declaration before saving a new one. A close is
 * allowed only right after an open, and takes its opening amount and start time from that open. An
 * open is refused while the latest record is still an open. Reads map stored records to DTOs, and
 * a close also gets cash movement totals built from the float, payout, receivable, deposit and
 * gift card services. All injected services must be set by Ninject before any method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.GiftCard.Service.Application;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Facade.Order
{
    public class CashDeclarationFacade
    {
        [Inject]
        public ICashDeclarationService CashDeclarationService { get; set; }

        [Inject]
        public ICashFloatService CashFloatService { get; set; }

        [Inject]
        public IPayOutService PayOutService { get; set; }

        [Inject]
        public IRecvAcctService RecvAcctService { get; set; }

        /// <summary>
        /// Supplies the IDs of new declarations in AddCashDeclaration.
        /// </summary>
        [Inject]
        public ISequenceRepository SequenceRepository { get; set; }

        [Inject]
        public IDepositService DepositService { get; set; }

        [Inject]
        public IGiftCardSalesService GiftCardSalesService { get; set; }

        public CashDeclarationDetailDTO GetCashDeclaration(int id)
        {
            var entity = CashDeclarationService.GetById(id);
            var dto = entity.Mapper<CashDeclaration, CashDeclarationDetailDTO>();
            // Only a closing record gets IncrementValue; an opening record or a missing entity
            // returns the mapped DTO as it is.
            if (entity != null && !entity.IsOpening)
            {
                // Looks up the declaration in force at this close's start time, and uses the
                // close's end time as the cut-off for the cash totals.
                var openningDto = GetLastOpenningDeclaration(entity.MachineID, entity.StartDateTime, entity.EndDateTime);
                if (openningDto != null)
                {
                    // If no matching open is found, IncrementValue keeps its default.
                    dto.IncrementValue = openningDto.WillIncrementValue;
                }
            }
            return dto;
        }

        public CashDeclarationOpenningDTO GetLastOpenningDeclaration(string machineId, DateTime endTime, DateTime deadLine)
        {
            var entity = CashDeclarationService.GetLastCashDeclaration(machineId, endTime);
            // Callers get null unless the record found is an open.
            if (entity == null || !entity.IsOpening)
            {
                return null;
            }

            var openningDto = entity.Mapper<CashDeclaration, CashDeclarationOpenningDTO>();
            // A positive manual count replaces the computed total: TotalAmount 500 with
            // ManualInputTotal 480 gives 480, while ManualInputTotal 0 keeps 500.
            if (entity.ManualInputTotal > 0)
            {
                openningDto.TotalAmount = entity.ManualInputTotal;
            }
            // The totals cover the span from the open's start up to the given deadline.
            openningDto.WillIncrementValue = GetCashDeclarationIncrementValue(entity.MachineID, entity.StartDateTime, deadLine);
            return openningDto;
        }

        public bool IsLastDeclarationClose(string machineId)
        {
            // Returns false when there is no declaration or the latest one is an open, and true
            // only when it is a close.
            var entity = CashDeclarationService.GetLastCashDeclaration(machineId, DateUtils.LocalTime);
            if (entity == null)
            {
                return false;
            }

            return !entity.IsOpening;
        }

        private CashDeclarationIncrementValue GetCashDeclarationIncrementValue(string machineId, DateTime startTime, DateTime endTime)
        {
            var cashFloats = CashFloatService.ListCashFlow(startTime, endTime);
            var payOuts = PayOutService.ListPayOut(startTime, endTime);
            return new CashDeclarationIncrementValue
            {
                CashOut = cashFloats.Sum(x => x.CashOut) + payOuts.Sum(x => x.Amount), // 现金流出
                CashIn = cashFloats.Sum(x => x.CashIn), // 现金流入
                CashReceived = RecvAcctService.GetCashAmount(startTime, endTime) + DepositService.GetCashAmount(startTime, endTime) + GiftCardSalesService.GetCashAmount(startTime, endTime) // 现金收入
            };
        }

        public IEnumerable<CashDeclarationDTO> QueryCashDeclaration(CashDeclarationQc cashDeclarationQc)
        {
            return CashDeclarationService.QueryCashDeclaration(cashDeclarationQc).MapperList<CashDeclaration, CashDeclarationDTO>();
        }

        public DeclarationAddedResp AddCashDeclaration(CashDeclarationReq cashDeclarationReq)
        {
            var cashDeclaration = cashDeclarationReq.Mapper<CashDeclarationReq, CashDeclaration>();
            // The value from the CASH_DECLARATION sequence is a long and is cast to int for the
            // entity ID.
            cashDeclaration.ID = (int)SequenceRepository.GetNextLongSequence(QuokkaStaticConfig.DeployType, "CASH_DECLARATION", "", 5);

            // One timestamp is used for the lookup, the end time and both dates, so they all
            // match.
            var now = DateUtils.LocalTime;
            var lastCashDeclaration = CashDeclarationService.GetLastCashDeclaration(cashDeclarationReq.MachineID, now);
            if (!cashDeclarationReq.IsOpening)
            {
                if (lastCashDeclaration == null)
                {
                    throw new MessageException(Common.QuokkaMessageType.DeclarationNotFound, "未营业不能执行交班操作");
                }

                if (!lastCashDeclaration.IsOpening)
                {
                    throw new MessageException(Common.QuokkaMessageType.DeclarationClosed, "已交班，不能重复执行！");
                }

                cashDeclaration.IsOpening = false;
                // Same rule as GetLastOpenningDeclaration: a positive ManualInputTotal overrides
                // TotalAmount as the opening cash.
                cashDeclaration.Opening = lastCashDeclaration.TotalAmount;
                if (lastCashDeclaration.ManualInputTotal > 0)
                {
                    cashDeclaration.Opening = lastCashDeclaration.ManualInputTotal;
                }

                // For an open, EndDateTime equals its StartDateTime, so the close starts when the
                // shift was opened.
                cashDeclaration.StartDateTime = lastCashDeclaration.EndDateTime;
                cashDeclaration.EndDateTime = now;
            }
            else
            {
                // A new open is allowed when there is no declaration yet or the latest one is a
                // close.
                if (lastCashDeclaration != null && lastCashDeclaration.IsOpening)
                {
                    throw new MessageException(Common.QuokkaMessageType.DeclarationClosed, "已交班，不能重复执行！");
                }

                cashDeclaration.IsOpening = true;
                cashDeclaration.Opening = 0;
                cashDeclaration.StartDateTime = now;
                cashDeclaration.EndDateTime = now;
            }

            cashDeclaration.LastEditDate = now;
            cashDeclaration.TransactionDate = now;
            CashDeclarationService.Add(cashDeclaration);
            return new DeclarationAddedResp
            {
                DeclarationID = cashDeclaration.ID
            };
        }

        public BooleanResult EditCashDeclaration(int id, CashDeclarationReq cashDeclarationReq)
        {
            var destination = CashDeclarationService.GetById(id);
            if (destination == null)
            {
                return BooleanResult.Value(false, LocalizeMessageType.NotFound);
            }

            // The request is mapped fresh, then ID, dates, IsOpening and Opening are copied from
            // the stored record, so an edit can only change the other mapped fields.
            var source = cashDeclarationReq.Mapper<CashDeclarationReq, CashDeclaration>();
            source.ID = id;
            source.TransactionDate = destination.TransactionDate;
            source.LastEditDate = DateUtils.LocalTime;
            source.StartDateTime = destination.StartDateTime;
            source.EndDateTime = destination.EndDateTime;
            source.IsOpening = destination.IsOpening;
            source.Opening = destination.Opening;
            source.LastEditDate = DateUtils.LocalTime;
            // Updates by key, passing the id as a string.
            CashDeclarationService.UpdateById(source, id.ToString());
            return BooleanResult.Value(true, LocalizeMessageType.OperateSuccess);
        }
    }
}
