/*
 * Merges several tables into one team and splits them apart again, updating local table rows, the
 * team record and the team's order. When any of the online-order, qrcode-order or reservation
 * licenses is present, the merge or split is first sent through OnlineSettingService. A failed
 * online call throws before any local update is issued in that UnitOfWork. Local writes are
 * grouped in the UnitOfWork, which is completed only after all of them succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Service;

namespace Ralvario.Quokka.Facade.Order
{
    public class TeamsOrderFacade
    {
        [Inject]
        public ITeamsOrderService TeamsOrderService { get; set; }
        [Inject]
        public ITableSetService TableSetService { get; set; }
        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }
        [Inject]
        public IOrderService OrderService { get; set; }
        [Inject]
        public IProfileService ProfileService { get; set; }
        [Inject]
        public IOnlineSettingService OnlineSettingService { get; set; }
        [Inject]
        public IOrganizationSettingService OrganizationSettingService { get; set; }
        /// <summary>
        /// Returns true for a single table without changing anything, and throws when the list is
        /// null or empty.
        /// </summary>
        public bool TableCombination(TableCombinationReq req)
        {
            if (req.TableNoList == null || req.TableNoList.Count() == 0)
            {
                throw new MessageException(QuokkaMessageType.Base_LackOfArgument, "TableNoList");
            }
            if (req.TableNoList.Count() == 1) return true;
            var tables = TableSetService.ListByIds(req.TableNoList);
            ProfileRoot profileRoot = ProfileService.GetProfileRootCache();
            DateTime beginTime = profileRoot.BranchInfo.BeginTime;
            DateTime endTime = profileRoot.BranchInfo.EndTime;
            // Unpaid orders are looked up only from the start of today's business day, which is
            // derived from the branch's opening and closing times.
            DateTime todayBeginTime = BusinessTimeRule.GetTodayOrderBeiginTime(beginTime, endTime);
            List<OrderHead> orders  = new List<OrderHead>();
            foreach (var tb in tables)
            {
                var order  = OrderService.GetUnpaidLasteastOrderNo(tb.TableNo,todayBeginTime);
                if (order != null)
                {
                    orders.Add(order);
                }
            }
            // A team may carry at most one order. Example: A1 has order O1 and A2 has no open
            // order, so only O1 is collected and the merge goes ahead; if A2 also held O2, the
            // merge is rejected.
            if(orders.Select(x=>x.OrderNo).Distinct().Count()>1)
            {
                throw new MessageException(QuokkaMessageType.TableCombination_OrderNotTeam, "TableNoList");
            }
            // The team number of the first table that already has one is reused, so the other
            // tables join that team, including any that belonged to a different team. A new
            // TeamsOrder is created only when no table has a team number.
            var teamTable =  tables.Where(x=>!string.IsNullOrEmpty(x.TeamNo)).FirstOrDefault();
            string curTeamNo = string.Empty;
            var license = OrganizationSettingService.GetLocalLicenseSetting();
            using (var unitOfWork = new UnitOfWork())
            {
                TeamsOrder teamsOrder = null;
                if (teamTable != null)
                {
                    curTeamNo = teamTable.TeamNo;
                }else
                {
                    teamsOrder = new TeamsOrder()
                    {
                        TeamNo = IdUtil.GetNextSnowflakeID().ToString(),
                        TeamName = string.Empty,
                        OperatedAt = DateUtils.LocalTime
                    };
                    curTeamNo = teamsOrder.TeamNo;
                }
                //拼台的时候要传桌位合并的时间

                var curTBussinessTime = DateTime.Now;
                #region 线上的合并与拆分
                // The online merge is sent before the new TeamsOrder is added and before any table
                // or order row is written.
                if(license.GetLicenseCount("online-order")>0 || license.GetLicenseCount("qrcode-order")>0 || license.GetLicenseCount("reservation")>0)
                {
                    MergeTableReq mTableReq = new MergeTableReq()
                    {
                        teamNo = curTeamNo,
                        tableNos = string.Join(",", tables.Select(x => x.TableNo)),
                        teamLocalTime = curTBussinessTime.ToString("yyyy-MM-dd HH:mm:ss fff"),
                        operateBy = "system"
                    };
                    var rsp = OnlineSettingService.MergeTable(mTableReq);
                    if (!rsp.isSuccess())
                    {
                        throw new MessageException(QuokkaMessageType.TeamsOrder_DataSyncfailed, string.Empty);
                    }
                }        
                
                #endregion
                if (teamsOrder != null)
                {
                    TeamsOrderService.Add(teamsOrder);
                }
                foreach (TableSet tb in tables)
                {
                    // Every table gets the same team number and the same timestamp that was sent
                    // online.
                    tb.TeamLocalTime = curTBussinessTime;
                    tb.TeamNo = curTeamNo;
                    TableSetService.UpdateById(tb, tb.TableNo);
                }
                if (orders != null && orders.Count() > 0)
                {
                    // At most one order exists here. It receives the team number and the
                    // comma-joined list of all merged tables, such as "A1,A2".
                    var curOrder = orders.First();
                    curOrder.TeamNo = curTeamNo;
                    curOrder.TeamTables = string.Join(",", tables.Select(x => x.TableNo));
                    OrderHeadRepository.UpdateById(curOrder, curOrder.OrderNo);
                }
                unitOfWork.Complete();
            }
            return true;
        }

        /// <summary>
        /// 台位拆分然后同步到线上.
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public bool TableReleaseCombination(TableCombinationReq req)
        {
            var tables = TableSetService.ListByIds(req.TableNoList);
            // The first listed table decides which team is split; an empty list makes First throw.
            var curTable = tables.First();

            var license = OrganizationSettingService.GetLocalLicenseSetting();
            using (var unitOfWork = new UnitOfWork())
            {
                // When that table has no team number, nothing is changed and the method still
                // returns true.
                if (!string.IsNullOrEmpty(curTable.TeamNo))
                {
                    var teamsOrder = TeamsOrderService.GetById(curTable.TeamNo);
                    var orderHead = OrderHeadRepository.GerOrderByTeamNo(curTable.TeamNo);
                    var curTBussinessTime = DateTime.Now;
                    #region 线上的合并与拆分
                    if(license.GetLicenseCount("online-order")>0 || license.GetLicenseCount("qrcode-order")>0 || license.GetLicenseCount("reservation")>0)
                    {
                        MergeTableReq mTableReq = new MergeTableReq()
                        {
                            teamNo = curTable.TeamNo,
                            tableNos = string.Join(",", tables.Select(x => x.TableNo)),
                            teamLocalTime = curTBussinessTime.ToString("yyyy-MM-dd HH:mm:ss fff"),
                            operateBy = "system"
                        };
                        var rsp = OnlineSettingService.SplitTable(mTableReq);
                        if (!rsp.isSuccess())
                        {
                            throw new MessageException(QuokkaMessageType.TeamsOrder_DataSyncfailed, string.Empty);
                        }
                    }                   
                    
                    #endregion

                    // Only the tables in the request are released; other tables in the same team
                    // keep their team number.
                    foreach (TableSet tb in tables)
                    {
                        tb.TeamNo = string.Empty;
                        tb.TeamLocalTime = DateTime.Now;
                        TableSetService.UpdateById(tb, tb.TableNo);
                    }
                    if (orderHead != null)
                    {
                        orderHead.TeamNo = string.Empty;
                        OrderHeadRepository.UpdateById(orderHead, orderHead.OrderNo);
                    }
                    // The team record's status changes only while it is still Init. It becomes
                    // AllSplit unless the request supplies an explicit status.
                    if (teamsOrder != null && teamsOrder.Status == Ralvario.Quokka.Order.Service.Domain.Enums.TeamsOrderStatusEnum.Init)
                    {
                        if (!req.status.HasValue)
                        {
                            teamsOrder.Status = Ralvario.Quokka.Order.Service.Domain.Enums.TeamsOrderStatusEnum.AllSplit;
                        }
                        else
                        {
                            teamsOrder.Status = req.status.Value;
                        }
                        TeamsOrderService.UpdateById(teamsOrder, teamsOrder.TeamNo);
                    }
                }
                unitOfWork.Complete();
            }

            return true;
        }
    }
}
