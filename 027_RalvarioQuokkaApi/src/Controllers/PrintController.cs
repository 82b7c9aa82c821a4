/*
 * Exposes printing over HTTP: ad-hoc and order prints, opening the cash drawer, daily reports,
 * print-job queues polled by client machines, print-completion callbacks, and printer task history
 * with reprint. Most actions forward to PrintHandler, which is resolved from the Ninject kernel on
 * each use. The job-polling endpoints check the ClientPrint setting first and return an empty
 * success if it is off. Reprint and the list endpoints turn the handler's plain values into
 * RespMessage results.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.Controllers
{
    /// <summary>
    /// The route has no [action] token, so each endpoint is told apart only by its verb and
    /// template; CommonPrint answers a bare POST to api/print.
    /// </summary>
    [Route("api/print")]
    [ApiController]
    [AllowAnonymous]
    public class PrintController : AbstractController
    {
        /// <summary>
        /// Resolved from the kernel on each access, like the order handler; the instance's lifetime
        /// is set by the kernel binding.
        /// </summary>
        PrintHandler PrintHandler => StaticUtility.Kernel.Get<PrintHandler>();


        [HttpPost]
        public ResponseMessage CommonPrint([FromBody] PrintReq printReq)
        {
            return PrintHandler.CommonPrint(printReq);
        }


        [HttpPost("order-prints")]
        public ResponseMessage OrderPrint([FromBody] OrderPrintReq orderPrintReq)
        {
            return PrintHandler.OrderPrint(orderPrintReq);
        }

        /// <summary>
        /// 开钱箱接口
        /// </summary>
        /// <returns></returns>
        [HttpPost("open-drawer")]
        public RespMessage<PrintResp> OpenDrawer([FromBody] OpenDrawerReq openDrawerReq)
        {
            return PrintHandler.OpenDrawer(openDrawerReq);
        }


        /// <summary>
        /// 打印DailyReport
        /// </summary>
        /// <param name="reportReq"></param>
        /// <returns></returns>
        [HttpPost("daily-report-prints")]
        public ResponseMessage PrintDailyReport([FromBody] DaiyReportPrintReq reportReq)
        {
            return PrintHandler.PrintDailyReport(reportReq);
        }

        /// <summary>
        /// 客户端打印，每个客户端一个到 打印机的链接，每一次打印完成后由客户端实时调用过来
        /// </summary>
        /// <returns></returns>
        [HttpPost("callback")]
        public ResponseMessage PrintedCallBack(PrintCompeleteReq req)
        {
            // Without [FromBody], [ApiController] still binds this complex PrintCompeleteReq from
            // the request body; the same inference applies to the PrintJobQuery in ListPrintJobs.
            return PrintHandler.PrintedCallBack(req);
        }


        /// <summary>
        /// 查询打印任务列表
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        [HttpPost("jobs")]
        public RespMessage<ItemListRecord<PrintJobDTO>> ListPrintJobs(PrintJobQuery query)
        {

            return PrintHandler.ListJobs(query);
        }

        /// <summary>
        /// 查询 老的打印任务
        /// </summary>
        /// <returns></returns>
        [Obsolete("2021-1025开始使用机器码打印，暂时兼容")]
        [HttpPost("active-jobs")]
        public RespMessage<ItemListRecord<PrintJobDTO>> ListActiveAsyncPrintJobs()
        {
            // When ClientPrint is not true this endpoint fetches nothing and reports success with
            // null data, so polling clients see an empty result rather than an error.
            if (QuokkaStaticConfig.Settings.ClientPrint == true)
            {
                // This legacy path always queries with DeviceBuiltInPrint = false.
                return PrintHandler.ListActiveAsyncPrintJobs(new PrintJobActiveQuery()
                {
                    DeviceBuiltInPrint = false
                });
            }
            return RespMessage<ItemListRecord<PrintJobDTO>>.Success(null);
        }

        /// <summary>
        /// 查询客户端对应的 打印任务
        /// 这里在返回客户端前 直接设置为了已打印状态， 项目改变后可能会影响逻辑
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        [HttpPost("machine-active-jobs")]
        public RespMessage<ItemListRecord<PrintJobDTO>> ListActiveMachinePrintJobs([FromBody] PrintJobActiveQuery query)
        {
            //1021 可是后台打印也要拉去
            if (QuokkaStaticConfig.Settings.ClientPrint == true || query?.DeviceBuiltInPrint == true)
            {
                // A null query leaves only the ClientPrint setting to decide, because
                // query?.DeviceBuiltInPrint is then null and does not equal true; for example,
                // ClientPrint off with DeviceBuiltInPrint true still returns jobs.
                return PrintHandler.ListActiveAsyncPrintJobs(query);
            }
            return RespMessage<ItemListRecord<PrintJobDTO>>.Success(null);
        }

        [HttpGet("active-jobs/{jobId}")]
        public RespMessage<PrintResp> GetActiveAsyncPrintJob([FromRoute] string jobId, [FromQuery] bool deviceBuiltInPrint = false)
        {
            // deviceBuiltInPrint is read from the query string and is false when absent, e.g. GET
            // api/print/active-jobs/42?deviceBuiltInPrint=true.
            return PrintHandler.GetActiveAsyncPrintJob(jobId, deviceBuiltInPrint);
        }

        /// <summary>
        /// 获取创建的打印机列表
        /// </summary>
        /// <returns></returns>
        [HttpGet("device/list")]
        public RespMessage<List<PrinterItemVO>> ListPrinters()
        {
            // The handler's list is wrapped as success unconditionally; this action never reports
            // an error itself.
            return RespMessage<List<PrinterItemVO>>.Success(PrintHandler.ListPrinters());
        }

        /// <summary>
        /// 打印机任务列表
        /// </summary>
        /// <param name="PrinterNo"></param>
        /// <param name="OrderNo"></param>
        /// <param name="MachineId"></param>
        /// <param name="OpName"></param>
        /// <param name="JobKind"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="PrintResult"></param>
        /// <param name="AutoPrintMode"></param>
        /// <param name="PageSize"></param>
        /// <param name="PageNo"></param>
        /// <returns></returns>
        [HttpGet("printer/task/list")]
        public RespMessage<PageItemList<PrinterTaskItemVO>> ListPrinterTask(int? PrinterNo, string OrderNo, string MachineId, string OpName,
            int? JobKind, DateTime StartTime, DateTime EndTime, PrinterTaskExecuteResult? PrintResult, int? AutoPrintMode, int PageSize = 20, int PageNo = 1)
        {
            // AutoPrintMode moves to the last position in the handler call, after PageSize and
            // PageNo. If StartTime or EndTime is omitted, it binds as DateTime.MinValue because
            // neither is nullable.
            return RespMessage<PageItemList<PrinterTaskItemVO>>.Success(PrintHandler.ListPrinterTask(PrinterNo, OrderNo, MachineId, OpName,
              JobKind, StartTime, EndTime, PrintResult, PageSize, PageNo, AutoPrintMode));
        }

        /// <summary>
        /// 再次打印
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost("task/reprint")]
        public RespMessage<bool> reprint([FromBody] ReprintReq req)
        {
            // The handler performs the reprint and returns the resulting task record; only a
            // Success result counts as success here.
            PrinterTaskItemVO taskItem = PrintHandler.reprint(req.taskId);
            if (taskItem.PrintResult == PrinterTaskExecuteResult.Success)
            {
                return RespMessage<bool>.Success(true);
            }
            else
            {
                // Any other result becomes an error response carrying the task's PrintMessage.
                return RespMessage<bool>.Error(taskItem.PrintMessage);
            }
        }

        /// <summary>
        /// 打印员列表
        /// </summary>
        /// <returns></returns>
        [HttpGet("operator/list")]
        public RespMessage<List<string>> ListPrintOperators()
        {
            return RespMessage<List<string>>.Success(PrintHandler.ListPrintUsers());
        }

        /// <summary>
        /// 打印机列表
        /// </summary>
        /// <returns></returns>
        [HttpGet("machine/list")]
        public RespMessage<List<string>> ListPrintMachines()
        {
            return RespMessage<List<string>>.Success(PrintHandler.ListPrintMachines());
        }
    }
}
