/*
 * Tracks each order's progress in pushing data to Xero, and reports or retries those pushes
 * according to a push mode read from a remote channel config. UpdatePushProcess sets one flag on a
 * list of orders, then DataUnity marks as fully pushed every order whose four Xero flags are now
 * all set. GetRecords and RePush both fetch the config first and branch on it. In RALVARIO mode
 * they work from the local PushProcess rows, and in NUMBAT mode from records held by the remote
 * request service. If the config call fails or has no data, GetRecords returns an empty list and
 * RePush still reports success.
 */
using Ralvario.Infrastructure.Common.Entities;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Dtos.PushCenter;
using Ralvario.Quokka.Order.Service.Domain.Entity.PushCenter;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using System;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.DataSync.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.DataSync.Service.Application.Impl
{
    public class PushProcessService : BaseService<PushProcess, IPushProcessRepository>, IPushProcessService
    {
        [Inject]
        public IPushProcessRepository PushProcessRepository { get; set; }
        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }

        [Inject]
        public IPushCenterService PushCenterService { get; set; }

        public bool UpdatePushProcess(List<string> orderNos, UpFieldEnum field)
        {
            // The literal 1 is the value written into the chosen field for every listed order.
            var updatePushProcess = PushProcessRepository.UpdatePushProcess(orderNos, field, 1);
            // DataUnity reads the rows back, so it must run after the update for the flag just set
            // to count toward its all-four check.
            DataUnity(orderNos);
            return updatePushProcess.Result;
        }

        public bool DataUnity(List<string> orderNos)
        {
            // Returns true whether or not any rows or fully pushed orders were found.
            var pushProcesses = PushProcessRepository.ListByIds(orderNos).ToList();
            if (pushProcesses.Any())
            {
                // All four flags must be set. For example, an order with Customer, Account and
                // Invoice set but CreditNote unset is skipped and keeps XeroPushFlag as it was.
                var fullyPushed = pushProcesses.Where(pp=>pp.XeroCustomerFlag && pp.XeroAccountFlag && pp.XeroInvoiceFlag && pp.XeroCreditNoteFlag).ToList();
                if (fullyPushed.Any())
                {
                    var subOrderNos = fullyPushed.Select(pp => pp.OrderNo).ToList();
                    PushProcessRepository.UpdatePushProcess(subOrderNos, UpFieldEnum.XeroPushFlag, 1);
                }
            }
            return true;
        }

        public PushProcessRecordDTO GetRecords(int pageNo, int pageSize)
        {
            PushProcessRecordDTO recordDto = new PushProcessRecordDTO();
            List<PushProcessDTO> pushProcessDtos = new List<PushProcessDTO>();
            var respMessage = new RalvarioNumbatRequestService().GetChannelConfig();
            if (respMessage.isSuccess() && respMessage.Data != null)
            {
                var dto=respMessage.Data;
                recordDto.PushMode = dto.PushMode;
                if (PushModeEnum.RALVARIO.Equals(dto.PushMode))
                {
                    var data = PushProcessRepository.ListRecords(pageNo, pageSize);
                    // Only rows whose invoice was pushed but which are not yet marked fully pushed
                    // need a remote status check.
                    var ups = data.Where(pro => pro.XeroInvoiceFlag && !pro.XeroPushFlag).ToList();
                    if (ups.Any())
                    {
                        var inoivceRecordIds = ups.Select(x => x.XInvoiceRecordId).ToList();
                        var recordResp = new RalvarioNumbatRequestService().GetInvoiceInfo(inoivceRecordIds);
                        if (recordResp.isSuccess() && recordResp.Data != null)
                        {
                            // Every row on the page, not only those in ups, is compared with each
                            // remote record by invoice record id. Rows with no matching record are
                            // left unchanged.
                            data.ToList().ForEach(pro =>
                            {
                                recordResp.Data.RecordList.ToList().ForEach(res =>
                                {
                                    if (res.Id.Equals(pro.XInvoiceRecordId))
                                    {
                                        // An empty status means not pushed, and the remote message
                                        // is kept. AUTHORISED means the payment step failed. PAID
                                        // means fully pushed. Any other status leaves the flag and
                                        // message as they were.
                                        if (string.IsNullOrEmpty(res.ThirdStatus))
                                        {
                                            pro.XeroPushFlag = false;
                                            pro.Msg =string.IsNullOrEmpty(res.Msg)?"":res.Msg;
                                        }else if ("AUTHORISED".Equals(res.ThirdStatus))
                                        {
                                            pro.XeroPushFlag = false;
                                            pro.Msg = "Invoice successfully pushed but the payment push xero fail";
                                        }else if ("PAID".Equals(res.ThirdStatus))
                                        {
                                            pro.XeroPushFlag = true;
                                            pro.Msg = string.Empty;
                                        }
                                        // The matched row is saved even when its status fits none
                                        // of the three cases.
                                        PushProcessRepository.UpdateById(pro, pro.OrderNo);
                                    }
                                });
                            });
                        }
                    }

                    // Maps the whole page, including rows changed in place above, so the returned
                    // flags and messages reflect the refreshed statuses.
                    pushProcessDtos= EntityUtils.MapperList<PushProcess, PushProcessDTO>(data).ToList();
                }

                if (PushModeEnum.NUMBAT.Equals(dto.PushMode))
                {
                    var numbatRespMessage = new RalvarioNumbatRequestService().ListRecords(PushModeEnum.NUMBAT,pageNo,pageSize);
                    if (numbatRespMessage.isSuccess() && numbatRespMessage.Data != null)
                    {
                        foreach (var record in numbatRespMessage.Data)
                        {
                            // The DTO's OrderNo is filled from BuzDate. The record counts as
                            // pushed whenever it has any ThirdStatus, not only PAID.
                            var push = new PushProcessDTO()
                            {
                                OrderNo = record.BuzDate,
                                Msg=record.Msg,
                                XeroPushFlag = !string.IsNullOrEmpty(record.ThirdStatus)
                            };
                            if (!string.IsNullOrEmpty(record.PushDate))
                            {
                                // DateTime.Parse throws a FormatException if PushDate is not a
                                // recognisable date.
                                push.XiPushDate = DateTime.Parse(record.PushDate);
                            }
                            pushProcessDtos.Add(push);
                        }
                    }
                }
            }
            recordDto.PushProcesses = pushProcessDtos;
            return recordDto;
        }

        public RespMessage<bool> RePush()
        {
            var respMessage = new RalvarioNumbatRequestService().GetChannelConfig();
            if (respMessage.isSuccess() && respMessage.Data != null)
            {
                var dto=respMessage.Data;
                if (PushModeEnum.RALVARIO.Equals(dto.PushMode))
                {
                    var pushProcesses = PushProcessRepository.GetRePush().ToList();
                    if (pushProcesses.Any())
                    {
                        // Loads the order heads for the retry candidates, matched by order number.
                        var orders = OrderHeadRepository.ListByIds(pushProcesses.Select(pro => pro.OrderNo)).ToList();
                        
                        if (orders.Any())
                        {
                            // The three pushes run in this sequence over the same order list.
                            PushCenterService.PushCustomerLists(orders);
                            PushCenterService.PushXeroAccount(orders);
                            PushCenterService.PushPosInoutMain(orders);
                        }
                    }
                }
                if (PushModeEnum.NUMBAT.Equals(dto.PushMode))
                {
                    // Null page arguments are passed here instead of a page number and size.
                    var queryRespMessage = new RalvarioNumbatRequestService().ListRecords(PushModeEnum.NUMBAT, null, null);
                    if (queryRespMessage.isSuccess() && queryRespMessage.Data != null)
                    {
                        // An empty ThirdStatus marks a record as not yet pushed, the same test
                        // GetRecords uses for XeroPushFlag.
                        var repushIds = queryRespMessage.Data.Where(record => string.IsNullOrEmpty(record.ThirdStatus))
                            .Select(record => record.Id).ToList();
                        // Called even when no ids qualify.
                        new RalvarioNumbatRequestService().RepushRecord(repushIds);
                    }
                }
            }
            // Success is returned regardless of the config result or of how the pushes went.
            return RespMessage<bool>.Success(true);
        }
    }
}
