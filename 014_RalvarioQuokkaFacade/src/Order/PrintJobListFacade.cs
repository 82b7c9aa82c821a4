/*
 * Decides which order items go to job-list printers, checklist printers and the kitchen display
 * screen, and dispatches them. The two OutBuild methods turn an order's items into comma-separated
 * IDNo lists, based on the COURSE_ENABLED main parameter and the profile's course print options.
 * PrintJobListPro then uses the order type, bill kind and profile flags to queue synchronous print
 * jobs and to call KitchenScreenFacade. JobListCompensation and PrintPassPendingJobList rebuild
 * the lists with afterBalance set and feed them to PrintJobListPro. Configuration is re-read from
 * the profile and system parameter services on each call.
 */
using System;   
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Service;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.DataSync.Repository;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Hardware.Service;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Product.Service.Application;

namespace Ralvario.Quokka.Facade.Order
{
    public class PrintJobListFacade
    {
        [Inject]
        public IProfileService ProfileService { get; set; }
        [Inject]
        public IOrderService OrderService { get; set; }
        [Inject]
        public PrintFacade PrintFacade { get; set; }
        [Inject]
        public KitchenScreenFacade KitchenScreenFacade { get; set; }

        [Inject]
        public Ralvario.Quokka.Order.Service.Domain.Repository.IOrderHeadRepository OrderHeadRepository { get; set; }

        [Inject]
        public Ralvario.Quokka.Order.Service.Domain.Repository.IOrderItemRepository OrderItemRepository { get; set; }
        [Inject]
        public ISysParameterService SysParameterService { get; set; }

        [Inject]
        public IMachineLinkTableGroupService MachineLinkTableGroupService { get; set; }

        /// <summary>
        /// OrderNo selects the order. JobListID, courseJobListID and sCourseSendKdsID are
        /// comma-separated IDNo lists as built by OutBuildPrintJobListId. Pay-as-you-go calls print
        /// only when the profile allows printing after each payment. machineID picks the target
        /// printer and may be replaced for scan-code dine-in orders. printAll is passed unchanged
        /// to every print job.
        /// </summary>
        public void PrintJobListPro(string OrderNo, string JobListID, bool IsPayAsYouGo, string machineID,
            SourceKindEnum opFrom, string courseJobListID = "", string sCourseSendKdsID = "", bool printAll = false)
        {
            // Elapsed times of the data loading, print queuing and table-service screen steps are
            // written to Trace.
            var sw = Stopwatch.StartNew();
            // Only the first profile returned is used, and its flags drive every print and screen
            // decision below.
            var profile = ProfileService.ListAll()
                .FirstOrDefault();
            var sysParams = SysParameterService.ListByParamType(SysParamTypeEnum.PROFILE_PRINT)
                ;
            var orderHead = OrderService.GetOrderByOrderNo(OrderNo);
            // Nothing happens when all three ID lists are empty.
            if (JobListID != "" || courseJobListID != "" || sCourseSendKdsID != "")
            {
                if (!IsPayAsYouGo || profile.PrintJobListAfterEachPayment)
                {
                    // Course handling is on only when a COURSE_ENABLED main parameter exists and
                    // reads true; a missing parameter or an empty list leaves it off. Both
                    // OutBuild methods repeat the same lookup.
                    var mainParameters = SysParameterService.ListByParamType(SysParamTypeEnum.MAIN);
                    var courseEnabledValue = false;
                    if (mainParameters != null && mainParameters.Count() > 0)
                    {
                        var courseEnabled = mainParameters.ToList()
                            .Where(n => n.ParamCode == "COURSE_ENABLED").FirstOrDefault();
                        courseEnabledValue = courseEnabled != null && courseEnabled.GetBooleanValue();
                    }

                    var printChecklist = false;
                    var printJobList = false;
                    SysParameter checklistSysParameter = null;
                    // The order type picks both the profile flag for the job list and the
                    // PROFILE_PRINT parameter code for the checklist. For example, a
                    // PhoneOrderPickUp order uses AutoPrintPickUpJobList and
                    // AutoPrintPickUpChecklist. Any type not listed, such as TableServiceDineIn,
                    // falls to the table settings.
                    switch (orderHead.OrderType)
                    {
                        case OrderTypeEnum.PhoneOrderDelivery:
                            printJobList = profile.AutoPrintDeliveryJobList;
                            checklistSysParameter = sysParams.ToList()
                                .Where(n => n.ParamCode == "AutoPrintDeliveryChecklist").FirstOrDefault();
                            break;
                        case OrderTypeEnum.PhoneOrderPickUp:
                            printJobList = profile.AutoPrintPickUpJobList;
                            checklistSysParameter = sysParams.ToList()
                                .Where(n => n.ParamCode == "AutoPrintPickUpChecklist").FirstOrDefault();
                            break;
                        case OrderTypeEnum.PhoneOrderTakeaway:
                            printJobList = profile.AutoPrintTakeAwayJobList;
                            checklistSysParameter = sysParams.ToList()
                                .Where(n => n.ParamCode == "AutoPrintTakeAwayChecklist").FirstOrDefault();
                            break;
                        case OrderTypeEnum.Quick:
                            printJobList = profile.POSJobList;
                            checklistSysParameter = sysParams.ToList()
                                .Where(n => n.ParamCode == "AutoPrintQuickChecklist").FirstOrDefault();
                            break;
                        default:
                            printJobList = profile.AutoPrintJobList;
                            checklistSysParameter = sysParams.ToList()
                                .Where(n => n.ParamCode == "AutoPrintTableChecklist").FirstOrDefault();
                            break;
                    }

                    // A checklist prints only if its parameter exists and reads true.
                    printChecklist = checklistSysParameter != null && checklistSysParameter.GetBooleanValue();

                    // When neither JobListID nor courseJobListID is set (only the KDS list was
                    // passed), the checklist is turned off regardless of configuration.
                    if (JobListID == "" && courseJobListID == "")
                    {
                        printChecklist = false;
                    }

                    // The first machine linked to the order's real table replaces machineID for
                    // every job below; if there is no link, the caller's machine stays.
                    if (opFrom == SourceKindEnum.ScanCodeOrder && orderHead.OrderType == OrderTypeEnum.TableServiceDineIn)
                    {
                        //扫码下单自动打印单 指定打印机 扫码点单打印机
                        var gl = MachineLinkTableGroupService.ListByTableNo(orderHead.RealTableNo);
                        if (gl != null && gl.Any())
                        {
                            machineID = gl.FirstOrDefault().MachineID;
                        }
                    }

                    sw.Stop();
                    Trace.WriteLine($"{sw.Elapsed.TotalMilliseconds}ms PrintJobListPro load data");
                    sw.Restart();
                    
                    if (printChecklist)
                    {
                        // The checklist and the job list are queued independently, so one call may
                        // print both, either or neither.
                        PrintFacade.AddPrintJob(PrintJobKindEnum.PrintCheckList, OrderNo, JobListID, printAll, machineID, PrintInvokeTypeEnum.Synchronization, opName: orderHead.OpName);
                    }

                    if (printJobList)
                    {
                        PrintFacade.AddPrintJob(PrintJobKindEnum.PrintJobList, OrderNo, JobListID, printAll, machineID, PrintInvokeTypeEnum.Synchronization, opName: orderHead.OpName);
                        // The course job list is queued only alongside the regular job list, and
                        // it uses courseJobListID instead of JobListID.
                        if (courseEnabledValue && !string.IsNullOrWhiteSpace(courseJobListID))
                        {
                            PrintFacade.AddPrintJob(PrintJobKindEnum.CourseJobList, OrderNo, courseJobListID, printAll, machineID, PrintInvokeTypeEnum.Synchronization, opName: orderHead.OpName);
                        }
                        
                        sw.Stop();
                        Trace.WriteLine($"{sw.Elapsed.TotalMilliseconds}ms PrintJobListPro add print job");
                    }

                    // All three handled bill kinds send to the kitchen screen the same way when
                    // AutoSendJobListToScreen is on; other bill kinds send nothing. The course KDS
                    // list is used only when courses are on, that list is non-blank and JobListID
                    // is blank. Otherwise JobListID is sent as given. Only the TableService branch
                    // is timed.
                    switch (orderHead.BillKind)
                    {
                        case BillKindEnum.TableService:
                            if (profile.AutoSendJobListToScreen)
                            {
                                sw.Restart();
                                //发送到厨房KDS
                                if (courseEnabledValue && !string.IsNullOrWhiteSpace(sCourseSendKdsID) && string.IsNullOrWhiteSpace(JobListID))
                                {
                                    this.KitchenScreenFacade.SendToScreen(OrderNo, sCourseSendKdsID);
                                }
                                else
                                {
                                    this.KitchenScreenFacade.SendToScreen(OrderNo, JobListID);
                                }
                                sw.Stop();
                                Trace.WriteLine($"{sw.Elapsed.TotalMilliseconds}ms  KitchenScreenFacade.SendToScreen");
                            }

                            break;
                        case BillKindEnum.QuickSale:
                            if (profile.AutoSendJobListToScreen)
                            {
                                //发送到厨房KDS
                                if (courseEnabledValue && !string.IsNullOrWhiteSpace(sCourseSendKdsID) && string.IsNullOrWhiteSpace(JobListID))
                                {
                                    this.KitchenScreenFacade.SendToScreen(OrderNo, sCourseSendKdsID);
                                }
                                else
                                {
                                    this.KitchenScreenFacade.SendToScreen(OrderNo, JobListID);
                                }
                            }

                            break;
                        case BillKindEnum.PhoneOrder:
                            if (profile.AutoSendJobListToScreen)
                            {
                                //发送到厨房KDS
                                if (courseEnabledValue && !string.IsNullOrWhiteSpace(sCourseSendKdsID) && string.IsNullOrWhiteSpace(JobListID))
                                {
                                    this.KitchenScreenFacade.SendToScreen(OrderNo, sCourseSendKdsID);
                                }
                                else
                                {
                                    this.KitchenScreenFacade.SendToScreen(OrderNo, JobListID);
                                }
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Finds hold orders that are not yet printed, from the computed start time until now. It
        /// reprints job lists for those that are credit or pay-after-dinner and pass HoldCanPrint.
        /// Items are rebuilt with afterBalance set. The order's own machine and source are used
        /// with IsPayAsYouGo false, so the pay-as-you-go profile rule does not block the reprint.
        /// </summary>
        public void JobListCompensation()
        {
            var profileRoot = ProfileService.GetProfileRootCache();
            var businessDayBeginTime = profileRoot.BranchInfo.BeginTime;
            var businessDayEndTime = profileRoot.BranchInfo.EndTime;
            // The branch's business-day begin and end times are turned into the lower time bound
            // for the unprinted-order query; the upper bound is the current time.
            var ds = BusinessTimeRule.GetTodayOrderBeiginTime(businessDayBeginTime, businessDayEndTime);
            var unPrintOrder = OrderHeadRepository.UnPrintHoldOrder(ds, DateTime.Now);
            // The try wraps the whole loop. An exception from any order is logged and ends this
            // run, so orders after it are not processed in this call.
            try
            {
                if (unPrintOrder != null && unPrintOrder.Count() > 0)
                {
                    foreach (var orderHead in unPrintOrder)
                    {
                        // Only credit and pay-after-dinner orders are reprinted here; other
                        // unprinted hold orders are left alone.
                        if (orderHead.PayAfterDinner.GetValueOrDefault() || orderHead.Credit) //只有挂账，餐后结 才有时间限制
                        {
                            //判断是否已经打印，没有打印需要重新补充完成打印功能
                            //Credit 和 PayAfterDinner 为true 已经进行了部分付款
                            if (orderHead.HoldCanPrint())
                            {
                                var orderItems = OrderItemRepository.ListByParentId(orderHead.OrderNo).ToList();
                                string sJobListID = string.Empty;
                                string sCourseSendJobListID = string.Empty;
                                string sCourseSendKdsID = string.Empty;
                                OutBuildPrintJobListId(orderItems, profileRoot, out sJobListID, out sCourseSendJobListID, out sCourseSendKdsID, true);
                                // An order whose items yield no job-list IDs is skipped, even if
                                // course lists were built.
                                if (!string.IsNullOrWhiteSpace(sJobListID))
                                {
                                    PrintJobListPro(orderHead.OrderNo, sJobListID, false, orderHead.MachineID,
                                       orderHead.SourceKind, sCourseSendJobListID, sCourseSendKdsID);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }
        }

        /// <summary>
        /// Rebuilds the lists from the supplied items rather than reloading them, with afterBalance
        /// set. It then prints using the order's stored machine and source. Nothing prints when no
        /// item qualifies for the job list.
        /// </summary>
        public void PrintPassPendingJobList(string orderNo, List<OrderItem> orderItems)
        {
            var profileRoot = ProfileService.GetProfileRootCache();
            var businessDayBeginTime = profileRoot.BranchInfo.BeginTime;
            var businessDayEndTime = profileRoot.BranchInfo.EndTime;
            var ds = BusinessTimeRule.GetTodayOrderBeiginTime(businessDayBeginTime, businessDayEndTime);

            string sJobListID = string.Empty;
            string sCourseSendJobListID = string.Empty;
            string sCourseSendKdsID = string.Empty;
            OutBuildPrintJobListId(orderItems, profileRoot, out sJobListID, out sCourseSendJobListID, out sCourseSendKdsID, true);
            // The order is loaded after the lists are built, and only its number, machine and
            // source are used.
            var orderHead = OrderService.GetOrderByOrderNo(orderNo);
            if (!string.IsNullOrWhiteSpace(sJobListID))
            {
                PrintJobListPro(orderHead.OrderNo, sJobListID, false, orderHead.MachineID,
                   orderHead.SourceKind, sCourseSendJobListID, sCourseSendKdsID);
            }
        }

        /// <summary>
        /// Builds three comma-separated IDNo lists for printing: sJobListID for the job list,
        /// sCourseSendJobListID for course job lists, and sCourseSendKdsID for the kitchen screen.
        /// Items whose PendingFlag is Pass or Pending are skipped entirely. With afterBalance
        /// false, only new or changed items can join the job list; with it true, any unprinted item
        /// can. For example, unprinted items with IDNo 3 and 8 give 3,8. An empty item list returns
        /// three empty strings.
        /// </summary>
        public void OutBuildPrintJobListId(IList<OrderItem> OrderItems, ProfileRoot profileRoot,
            out string sJobListID, out string sCourseSendJobListID, out string sCourseSendKdsID,
            bool afterBalance = false)
        {
            // Outputs start as empty strings, which PrintJobListPro treats as nothing to send.
            sJobListID = string.Empty;
            sCourseSendJobListID = string.Empty;
            sCourseSendKdsID = string.Empty;

            bool courseEnabledValue = false;

            var mainParameters = SysParameterService.ListByParamType(SysParamTypeEnum.MAIN);
            if (mainParameters != null && mainParameters.Count() > 0)
            {
                var courseEnabled = mainParameters.ToList().Where(n => n.ParamCode == "COURSE_ENABLED").FirstOrDefault();
                courseEnabledValue = courseEnabled != null && courseEnabled.GetBooleanValue();
            }

            #region 拼接要打印及发打印到KDS的ItemList

            foreach (var logicInfo in OrderItems)
            {
                if (logicInfo.PendingFlag == ItemPendingStatus.Pass || logicInfo.PendingFlag == ItemPendingStatus.Pending)
                {
                    continue; //若已经通过审核或待审核，继续下个菜品处理
                }

                // In this course mode, an item joins the job list only while PrintFlag is false.
                // Every non-skipped item joins the KDS list whether printed or not. No course job
                // list is built in this mode.
                if (courseEnabledValue && profileRoot.PrintOptionInfo.PrintCourseItemVerbally) //课程大单模式
                {
                    if (afterBalance || (!afterBalance && (logicInfo.IsNew() || logicInfo.IsDirty())))
                    {
                        if (logicInfo.PrintFlag == false) //未进行打印的菜品——通工作单打印
                        {
                            // The comma goes before each ID except the first, so the list never
                            // starts or ends with a separator.
                            if (sJobListID != "")
                            {
                                sJobListID = sJobListID + ",";
                            }

                            sJobListID = sJobListID + logicInfo.IDNo.ToString(); //获取工作单打印ID
                        }
                    }

                    if (sCourseSendKdsID != "")
                    {
                        sCourseSendKdsID = sCourseSendKdsID + ",";
                    }

                    sCourseSendKdsID =
                        sCourseSendKdsID + logicInfo.IDNo.ToString(); //有课程时 ，课程设置 手动发到kds，所有的菜品都可以进行发送
                }
                else if (courseEnabledValue &&
                         profileRoot.PrintOptionInfo.PrintCourseAndSendIfNeed) //自动模式，按设定时间到了进行 或者 手动发此课程setoutCourse
                {
                    // The automatic course mode builds the job list the same way as the verbal
                    // mode and also puts every non-skipped item on the KDS list.
                    if (afterBalance || (!afterBalance && (logicInfo.IsNew() || logicInfo.IsDirty())))
                    {
                        if (logicInfo.PrintFlag == false) //未进行打印的菜品——通工作单打印
                        {
                            if (sJobListID != "")
                            {
                                sJobListID = sJobListID + ",";
                            }

                            sJobListID = sJobListID + logicInfo.IDNo.ToString(); //获取工作单打印ID
                        }
                    }

                    // The course job list takes items flagged for course sending that have a
                    // course code and whose course print has not happened yet. For example, an
                    // item with CourseSendFlag true, CoursePrintFlag false and CourseCode set
                    // joins it.
                    if (logicInfo.CourseSendFlag && logicInfo.CoursePrintFlag == false &&
                        !string.IsNullOrEmpty(logicInfo.CourseCode))
                        //下单时已经发送到kds的菜品，混单不进行再次发送kds
                    {
                        if (sCourseSendJobListID != "")
                        {
                            sCourseSendJobListID = sCourseSendJobListID + ",";
                        }

                        sCourseSendJobListID += logicInfo.IDNo.ToString();
                    }

                    if (sCourseSendKdsID != "")
                    {
                        sCourseSendKdsID = sCourseSendKdsID + ",";
                    }

                    sCourseSendKdsID = sCourseSendKdsID + logicInfo.IDNo.ToString();
                }
                else
                {
                    // Without courses, an item must also pass CanPrintJobList, and the two course
                    // lists stay empty.
                    if (afterBalance || (!afterBalance && (logicInfo.IsNew() || logicInfo.IsDirty())))
                    {
                        if (logicInfo.PrintFlag == false && logicInfo.CanPrintJobList())
                        {
                            if (sJobListID != "")
                            {
                                sJobListID = sJobListID + ",";
                            }

                            sJobListID = sJobListID + logicInfo.IDNo.ToString();
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Follows the same three-mode structure as OutBuildPrintJobListId but for sending to the
        /// kitchen. Eligibility depends on SentToKitchen instead of PrintFlag, and pending items
        /// are not skipped. In the verbal course mode only sJobListID is filled, leaving both
        /// course lists empty.
        /// </summary>
        public void OutBuilSendToKitchenListId(IList<OrderItem> OrderItems, ProfileRoot profileRoot,
            out string sJobListID, out string sCourseSendJobListID, out string sCourseSendKdsID,
            bool afterBalance = false)
        {
            sJobListID = string.Empty;
            sCourseSendJobListID = string.Empty;
            sCourseSendKdsID = string.Empty;

            bool courseEnabledValue = false;

            var mainParameters = SysParameterService.ListByParamType(SysParamTypeEnum.MAIN);
            if (mainParameters != null && mainParameters.Count() > 0)
            {
                var courseEnabled = mainParameters.ToList().Where(n => n.ParamCode == "COURSE_ENABLED").FirstOrDefault();
                courseEnabledValue = courseEnabled != null && courseEnabled.GetBooleanValue();
            }

            #region 拼接要打印及发打印到KDS的ItemList

            foreach (var logicInfo in OrderItems)
            {
                if (courseEnabledValue && profileRoot.PrintOptionInfo.PrintCourseItemVerbally) //课程大单模式
                {
                    if (((afterBalance || (!afterBalance && (logicInfo.IsNew() || logicInfo.IsDirty()))) &&
                         (logicInfo.SentToKitchen == false))) //未进行发单的菜品——通工作单打印
                    {
                        if (sJobListID != "")
                        {
                            sJobListID = sJobListID + ",";
                        }

                        sJobListID = sJobListID + logicInfo.IDNo.ToString(); //获取发单ID
                    }
                }
                else if (courseEnabledValue && profileRoot.PrintOptionInfo.PrintCourseAndSendIfNeed)
                {
                    if ((afterBalance || (!afterBalance && (logicInfo.IsNew() || logicInfo.IsDirty())))
                        && logicInfo.SentToKitchen == false) //未进行发单的菜品——通工作单打印
                    {
                        if (sJobListID != "")
                        {
                            sJobListID = sJobListID + ",";
                        }

                        sJobListID = sJobListID + logicInfo.IDNo.ToString(); //获取发单ID
                    }

                    // Unlike the print variant, this check ignores CoursePrintFlag, so course
                    // items that were already printed still join the course list.
                    if (logicInfo.CourseSendFlag && !string.IsNullOrEmpty(logicInfo.CourseCode))
                    {
                        if (sCourseSendJobListID != "")
                        {
                            sCourseSendJobListID = sCourseSendJobListID + ",";
                        }

                        sCourseSendJobListID += logicInfo.IDNo.ToString();
                    }

                    if (sCourseSendKdsID != "")
                    {
                        sCourseSendKdsID = sCourseSendKdsID + ",";
                    }

                    sCourseSendKdsID = sCourseSendKdsID + logicInfo.IDNo.ToString();
                }
                else
                {
                    // Without courses, an item must be eligible by afterBalance or by its new or
                    // changed state, not yet sent to the kitchen, and pass CanPrintJobList.
                    if ((afterBalance || (!afterBalance && (logicInfo.IsNew() || logicInfo.IsDirty())))
                        && logicInfo.SentToKitchen == false && logicInfo.CanPrintJobList())
                    {
                        if (sJobListID != "")
                        {
                            sJobListID = sJobListID + ",";
                        }

                        sJobListID = sJobListID + logicInfo.IDNo.ToString();
                    }
                }
            }

            #endregion
        }
    }
}
